/*
 * Page code-behind that loads its XAML layout and exposes its Google Maps control through a public
 * field.
 */
using LorbeTra.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;


namespace LorbeTra.Mobile.Page.OwnerDelivery
{
    [XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OwnerPickupDetailsPage : ContentPage
    {
        public OwnerPickupDetailsPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which sets the XAML-named map; before that
            // call it is still null.
            _map = map;
        }
        public Xamarin.Forms.GoogleMaps.Map _map;
    }
}
