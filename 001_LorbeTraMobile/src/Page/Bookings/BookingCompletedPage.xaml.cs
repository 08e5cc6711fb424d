/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML, adding no behavior of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingCompletedPage : ContentPage
    {
        public BookingCompletedPage()
        {
            // Builds the XAML-defined controls, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
