/*
 * Exposes the page's map through a public field and locks its view so the user cannot pan or zoom
 * it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterSelfPickupPage : ContentPage
    {
        public Xamarin.Forms.GoogleMaps.Map _map;

        public RenterSelfPickupPage()
        {
            InitializeComponent();

            _map = map;

            // With dragging, pinch zoom and the zoom buttons all turned off, the map view changes
            // only when code moves it.
            _map.UiSettings.ScrollGesturesEnabled = false;
            _map.UiSettings.ZoomGesturesEnabled = false;
            _map.UiSettings.ZoomControlsEnabled = false;
        }
    }
}
