/*
 * Shows an image from a URL in a popup page, switching the orientation service to FullUser while
 * the popup is visible and back to Portrait when it disappears; closing it pops every popup when
 * any are on the popup stack, otherwise it pops the regular navigation stack.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ImagePopupPage(string imageUrl)
        {
            InitializeComponent();
            popImage.Source = imageUrl;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IOrientationService>().FullUser();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Portrait is set unconditionally, whatever orientation was in effect before the popup
            // opened.
            DependencyService.Get<IOrientationService>().Portrait();
        }

        private async void ClosePopup(object sender, EventArgs e)
        {
            if (PopupNavigation.PopupStack.Any())
            {
                // PopAllAsync removes every stacked popup, not only this page.
                await PopupNavigation.Instance.PopAllAsync();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // In Xamarin.Forms, returning true cancels the back press, so CheckIsALoadingPopup's
            // result decides whether the hardware back button closes this popup.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
