/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMethodsPage : ContentPage
    {
        public PaymentMethodsPage()
        {
            // Builds the page from its XAML; named elements stay null until this runs.
            InitializeComponent();
          
        }

    }
}
