/*
 * Xamarin.Forms page whose layout is defined in its paired, build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPaymentMethodPage : ContentPage
    {
        public AddPaymentMethodPage()
        {
            // Creates the XAML controls; code using named elements must follow this call.
            InitializeComponent();
        }
    }
}
