/*
 * Code-behind for a XAML page whose two tap handlers each invert one checkbox, so tapping the
 * linked element toggles that box.
 */
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreeTncPage : ContentPage
    {
        public AgreeTncPage()
        {
            InitializeComponent();
        }

        private void TNC_Tapped(object sender, System.EventArgs e)
        {
            // Inverts the state rather than setting it, so repeated taps switch between checked
            // and unchecked.
            TncCB.IsChecked = !TncCB.IsChecked;
        }

        private void PP_Tapped(object sender, System.EventArgs e)
        {
            PpCB.IsChecked = !PpCB.IsChecked;
        }
    }
}
