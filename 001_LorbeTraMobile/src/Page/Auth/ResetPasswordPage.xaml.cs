/*
 * Code-behind for a reset-password screen that reacts to entry focus changes and eye-icon taps. On
 * focus, the entry's enclosing PancakeView border (parent or grandparent) takes the primary button
 * colour. The matching error text on the ResetPasswordPageModel binding context is also cleared,
 * chosen by the entry's ClassId. On unfocus, the border reverts only when the entry is empty. Two
 * tap handlers toggle masking on the password and confirm fields separately.
 */
using System;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        public ResetPasswordPage()
        {
            InitializeComponent();
        }

        void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry)
            {
                // This local shadows the page's BindingContext property, and the cast yields null
                // for any other context type, so the page must be bound to ResetPasswordPageModel.
                var BindingContext = this.BindingContext as ResetPasswordPageModel;
                var entry = (sender as Entry);
                // Checking the parent and then the grandparent covers an entry nested one layout
                // deep inside the PancakeView; deeper nesting leaves the border unchanged.
                if (entry.Parent is Xamarin.Forms.PancakeView.PancakeView)
                {
                    (entry.Parent as Xamarin.Forms.PancakeView.PancakeView).Border.Color = Utils.GetPrimaryButtonColor();
                }
                else if (entry.Parent.Parent is Xamarin.Forms.PancakeView.PancakeView)
                {
                    (entry.Parent.Parent as Xamarin.Forms.PancakeView.PancakeView).Border.Color = Utils.GetPrimaryButtonColor();
                }

                // ClassId must equal one of these exact strings; any other value only changes the
                // border.
                if (entry.ClassId == "PhoneNumber")
                {
                    BindingContext.PhoneNumberErrorText = null;
                }
                else if (entry.ClassId == "Password")
                {
                    BindingContext.PasswordErrorText = null;
                }
                else if (entry.ClassId == "ConfirmPassword")
                {
                    BindingContext.ConfirmPasswordErrorText = null;
                }
            }
        }

        void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry)
            {
                var entry = sender as Entry;
                // A non-empty entry keeps the primary border colour after losing focus.
                if (string.IsNullOrEmpty(entry.Text))
                {
                    if (entry.Parent is Xamarin.Forms.PancakeView.PancakeView)
                    {
                        (entry.Parent as Xamarin.Forms.PancakeView.PancakeView).Border.Color = Utils.GetSecondaryEntryBorderColor();
                    }
                    else if (entry.Parent.Parent is Xamarin.Forms.PancakeView.PancakeView)
                    {
                        (entry.Parent.Parent as Xamarin.Forms.PancakeView.PancakeView).Border.Color = Utils.GetSecondaryEntryBorderColor();
                    }
                }
            }
        }

        void HideShowPassword_Tapped(object sender, EventArgs e)
        {
            Image passwordImage = (Image)sender;
            // The sender is cast directly, so this handler must be attached to an Image.
            if (PasswordField.IsPassword)
            {
                passwordImage.Source = "ic_hide_password";
                PasswordField.IsPassword = false;
            }
            else
            {
                passwordImage.Source = "ic_show_password";
                PasswordField.IsPassword = true;
            }
        }

        void HideShowConfirmPassword_Tapped(object sender, EventArgs e)
        {
            // Same toggle as above, but for the confirm field, so each field's visibility changes
            // independently.
            Image passwordImage = (Image)sender;
            if (ConfirmPasswordField.IsPassword)
            {
                passwordImage.Source = "ic_hide_password";
                ConfirmPasswordField.IsPassword = false;
            }
            else
            {
                passwordImage.Source = "ic_show_password";
                ConfirmPasswordField.IsPassword = true;
            }
        }
    }
}
