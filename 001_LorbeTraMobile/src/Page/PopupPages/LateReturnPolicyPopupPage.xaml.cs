/*
 * Displays a XAML-defined popup page whose button handler closes the topmost popup on the popup
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms.PancakeView;
using Rg.Plugins.Popup.Services;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LateReturnPolicyPopupPage : PopupPage
    {
        public LateReturnPolicyPopupPage()
        {
            InitializeComponent();
        }

        public async void Button_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the dismissal; the handler is async void so it matches the
            // event-handler signature.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
