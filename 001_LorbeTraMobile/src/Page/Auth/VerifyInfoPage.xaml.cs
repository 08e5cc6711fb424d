/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyInfoPage : ContentPage
    {
        public VerifyInfoPage()
        {
            // Builds the controls declared in the page's XAML before anything uses them.
            InitializeComponent();
        }
    }
}
