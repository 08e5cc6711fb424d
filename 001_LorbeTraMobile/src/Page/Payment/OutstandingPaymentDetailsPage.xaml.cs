/*
 * Code-behind for a Xamarin.Forms page whose UI is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutstandingPaymentDetailsPage : ContentPage
    {
        public OutstandingPaymentDetailsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
