/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled at build time and
 * loaded when the page is constructed.
 */
using LorbeTra.Mobile.PageModel.Rental;
using LorbeTra.Mobile.ViewModel.Rental;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadCarDamagesPage : ContentPage
    {
        public UploadCarDamagesPage()
        {
            // Builds the controls declared in the page's XAML, so named elements can only be used
            // after this call.
            InitializeComponent();
        }
    }
}
