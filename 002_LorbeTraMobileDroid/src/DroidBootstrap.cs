using FreshMvvm;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Droid.Services;

namespace LorbeTra.Mobile.Droid
{
    /// <summary>
    /// The shared registrations plus the platform's HttpClientFactory, which every service takes
    /// from FreshIOC. Holds no Android type, so the phone's stand-in compiles this same file.
    /// </summary>
    public class DroidBootstrap : AppBootstrap
    {
        public override void RegisterDependencies()
        {
            base.RegisterDependencies();
            FreshIOC.Container.Register<IHttpClientFactory, HttpClientFactory>();
        }
    }
}
