/*
 * Builds the owner's listing-edit page from its compiled XAML and exposes four of its named switch
 * views through public fields for code outside the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerEditListingPage : ContentPage
    {
        // The page model animates these when the daily-booking or rush-hour setting is switched.
        public View _switchLogoDailyBooking, _switchCircleDailyBooking, _switchLogoRushHour, _switchCircleRushHour;

        public OwnerEditListingPage()
        {
            InitializeComponent();
            // These copies have to come after InitializeComponent, which creates the named
            // elements; before that call they are still null.
            _switchLogoDailyBooking = SwitchLogoDailyBooking;
            _switchCircleDailyBooking = SwitchCircleDailyBooking;
            _switchLogoRushHour = SwitchLogoRushHour;
            _switchCircleRushHour = SwitchCircleRushHour;
        }
    }
}
