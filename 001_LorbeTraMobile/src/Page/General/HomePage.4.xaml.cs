using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Renderer;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            // The XAML binds card taps to BindingContext of NearbyCarsSL, so this page model must
            // expose those commands.
            BindingContext = FreshIOC.Container.Resolve<HomePageModel>();

        }
    }

    /// <summary>
    /// FlyoutMenu values Dashboard and MyTrip.
    /// </summary>
    public enum FlyoutMenu
    {
        Dashboard,
        MyTrip
    }
}
