/*
 * Code-behind for a XAML page compiled at build time; the constructor only builds the page from
 * its markup.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentTransactionPage : ContentPage
    {
        public PaymentTransactionPage()
        {
            // Builds the elements declared in the page's XAML; without this call the page renders
            // empty.
            InitializeComponent();
        }
    }
}
