/*
 * Forwards taps on the map and its pins to the bound page model's ClickMapCommand, and exposes the
 * map and scan button as public fields.
 */
using FreshMvvm;
using LorbeTra.Mobile.PageModel.OwnerDelivery;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerDelivery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerDeliveryDetailsPage : ContentPage
    {
        public Button _btnScanQR;
        public Xamarin.Forms.GoogleMaps.Map _map;
        
        public OwnerDeliveryDetailsPage()
        {
            InitializeComponent();
            // Copied after InitializeComponent, because the XAML-named map and btnScanQR are only
            // set there.
            _map = map;
            _btnScanQR = btnScanQR;
        }

        private void map_MapClicked(object sender, Xamarin.Forms.GoogleMaps.MapClickedEventArgs e)
        {
            // With any other or a null binding context, the tap is ignored.
            if (BindingContext is OwnerDeliveryDetailsPageModel data)
            {
                data.ClickMapCommand.Execute(null);
            }
        }

        private void map_PinClicked(object sender, Xamarin.Forms.GoogleMaps.PinClickedEventArgs e)
        {
            if (BindingContext is OwnerDeliveryDetailsPageModel data)
            {
                // Pin taps run the same command as map taps, and the tapped pin is not passed.
                data.ClickMapCommand.Execute(null);
            }
        }
    }
}
