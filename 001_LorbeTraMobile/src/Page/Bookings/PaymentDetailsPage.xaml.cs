/*
 * Code-behind for a compiled XAML page, whose constructor only loads the layout defined in markup.
 */
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Bookings;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : ContentPage {
        public PaymentDetailsPage() {
            // Named XAML elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
