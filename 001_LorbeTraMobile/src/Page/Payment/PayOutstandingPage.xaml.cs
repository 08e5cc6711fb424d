/*
 * Code-behind for a content page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayOutstandingPage : ContentPage
    {
        public PayOutstandingPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
