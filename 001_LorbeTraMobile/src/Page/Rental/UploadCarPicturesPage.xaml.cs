/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadCarPicturesPage : ContentPage
    {
        public UploadCarPicturesPage()
        {
            // Builds the controls declared in the page's XAML before they can be used.
            InitializeComponent();
        }
    }
}
