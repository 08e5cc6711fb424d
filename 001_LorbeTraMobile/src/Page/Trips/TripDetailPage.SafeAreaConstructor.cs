/*
 * Builds the page from its compiled XAML, then on iOS pads its content into the safe area.
 */
using LorbeTra.Mobile.PageModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripDetailPage : ContentPage
    {
        public TripDetailPage()
        {
            InitializeComponent();
            // Only iOS reads this setting, so other platforms keep their default layout.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
