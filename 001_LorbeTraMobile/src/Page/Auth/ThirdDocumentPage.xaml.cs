/*
 * A Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThirdDocumentPage : ContentPage
    {
        public ThirdDocumentPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
