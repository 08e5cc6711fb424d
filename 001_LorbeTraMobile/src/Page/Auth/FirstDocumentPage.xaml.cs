/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstDocumentPage: ContentPage
    {
        public FirstDocumentPage()
        {
            // Builds the controls declared in the paired XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }        
    }
}
