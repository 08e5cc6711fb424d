/*
 * Builds a XAML-defined page and, once its markup is loaded, exposes the btnShowQR button through
 * a public field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.GuestPickup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPickupDetailsPage : ContentPage
    {
        public Button _btnShowQR;

        public GuestPickupDetailsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the XAML-named btnShowQR; before that
            // call the field would stay null.
            this._btnShowQR = btnShowQR;
        }
    }
}
