/*
 * Xamarin.Forms page with no logic; its UI comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondDocumentPage : ContentPage
    {
		public SecondDocumentPage()
		{
            // Builds the XAML-declared controls before the page is used.
            InitializeComponent();
        }
	}
}
