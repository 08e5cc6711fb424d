// Stands in for Xamarin.Android.Net.AndroidClientHandler, the one Android type that the Android part's
// HttpClientFactory uses: a plain HttpClientHandler that takes the read and connect timeouts the factory sets.
// The alias keeps HttpClientFactory's IHttpClientFactory the app's one: here ASP.NET Core (the API stand-in) also
// brings System.Net.Http.IHttpClientFactory, which Android's build does not have.
global using IHttpClientFactory = LorbeTra.Mobile.Abstractions.Core.IHttpClientFactory;
using System;
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        public TimeSpan ReadTimeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }
    }
}
