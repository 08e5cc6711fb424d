/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingTncPage : ContentPage
    {
        public BookingTncPage()
        {
            // Builds the controls defined in XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
