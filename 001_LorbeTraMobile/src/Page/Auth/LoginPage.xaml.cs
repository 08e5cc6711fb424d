/*
 * Code-behind for the login page. When an entry gains focus, its rounded border takes the primary
 * color and the bound page model's error for that field is cleared. When an empty entry loses
 * focus, the border reverts, and tapping the password image toggles masking.
 */
using System;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

namespace LorbeTra.Mobile.Page.Auth
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
		public LoginPage()
		{
			InitializeComponent();
		}

		void EntryField_Focused(object sender, FocusEventArgs e)
		{
			if (sender is Entry entry) {
				LoginPageModel model = BindingContext as LoginPageModel;
				// The border is looked up on the entry's parent first, then its grandparent; if
				// neither is a PancakeView, no color changes.
				var cardView = entry.Parent as PancakeView;
				var containerView = entry.Parent.Parent as PancakeView;
				if (cardView != null) {
					cardView.Border.Color = Utils.GetPrimaryButtonColor();
				} else if (containerView != null) {
					containerView.Border.Color = Utils.GetPrimaryButtonColor();
				}

				// Any entry whose ClassId is not PhoneNumber is treated as the password field.
				if (entry.ClassId == "PhoneNumber") {
					model.PhoneNumberError = null;
				} else {
					model.PasswordError = null;
				}
			}
		}

		void EntryField_UnFocused(object sender, FocusEventArgs e)
		{
			if (sender is Entry entry) {
				// A field that still holds text keeps its focused border color.
				if (!String.IsNullOrEmpty(entry.Text)) {
					return;
				}
				var cardView = entry.Parent as PancakeView;
				var containerView = entry.Parent.Parent as PancakeView;
				if (cardView != null) {
					cardView.Border.Color = Utils.GetSecondaryEntryBorderColor();
				} else if (containerView != null) {
					containerView.Border.Color = Utils.GetSecondaryEntryBorderColor();
				}
			}
		}

		void HideShowPassword_Tapped(System.Object sender, System.EventArgs e)
		{
			var sourceImage = (Image)sender;
			if (PasswordField.IsPassword) {
				sourceImage.Source = "ic_hide_password";
				PasswordField.IsPassword = false;
			} else {
				sourceImage.Source = "ic_show_password";
				PasswordField.IsPassword = true;
			}
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true cancels the default back navigation.
			return PopupUtils.CheckIsALoadingPopup();
		}
	}
}
