/*
 * Code-behind for a compiled XAML page that builds its layout from markup and leaves hardware
 * back-button handling to a loading-popup check.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryCodePage : ContentPage
    {
        public CountryCodePage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The framework treats true as a handled back press and cancels navigation, while
            // false lets the page pop as usual.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
