/*
 * Backs a Xamarin.Forms page whose XAML layout is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerRejectBookingPage : ContentPage
    {
        public OwnerRejectBookingPage()
        {
            // Builds the XAML-defined controls; must run before any of them are used.
            InitializeComponent();
        }
    }
}
