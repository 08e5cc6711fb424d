/*
 * Builds a page holding a map that cannot be scrolled or zoomed, and exposes it through a public
 * field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterSelfReturnPage : ContentPage
    {
        public Xamarin.Forms.GoogleMaps.Map _map;
        public RenterSelfReturnPage()
        {
            InitializeComponent();
            // The map field is set by InitializeComponent, so this must come after it or _map
            // would be null.
            _map = map;
            _map.UiSettings.ScrollGesturesEnabled = false;
            _map.UiSettings.ZoomGesturesEnabled = false;
            _map.UiSettings.ZoomControlsEnabled = false;
        }
    }
}
