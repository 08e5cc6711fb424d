/*
 * A Xamarin.Forms page whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnavailableTimeSlotPage : ContentPage
    {
        public UnavailableTimeSlotPage()
        {
            // Loads the XAML-defined content; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
