/*
 * Code-behind for a compiled XAML page whose constructor only builds the markup-defined view and
 * adds no logic of its own.
 */
using LorbeTra.Mobile;
using LorbeTra.Mobile.PageModel.Auth;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryNamePage : ContentPage
    {
        public CountryNamePage()
        {
            // Builds the elements declared in the XAML, so code using them must follow this call.
            InitializeComponent();
        }
    }
}
