/*
 * Code-behind for the sign-up screen: it highlights an entry's border on focus, resets it on blur
 * when the entry is empty, and clears the matching error text in the bound SignUpPageModel as a
 * field gains focus. It also toggles masking on the two password fields, strips spaces from the
 * email entry as it is typed, and lets the loading-popup check decide the hardware back button.
 * The focus handlers find the border by looking for a PancakeView at the entry's parent, then its
 * grandparent.
 */
using System;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by all entries; ClassId picks which error text to clear, and any ClassId other
        /// than PhoneNumber, Password or ConfirmPassword clears EmailErrorText.
        /// </summary>
        void EntryField_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (sender is Entry entryView)
            {
                var model = BindingContext as SignUpPageModel;

                // The PancakeView may wrap the entry directly or one level up; when both exist
                // only the direct parent is recoloured.
                var EntryViewCountPancakePaneView = entryView.Parent as PancakeView;
                var EntryViewCountParentPancakePancakeView = entryView.Parent.Parent as PancakeView;

                if (EntryViewCountPancakePaneView != null)
                {
                    EntryViewCountPancakePaneView.Border.Color = Utils.GetPrimaryButtonColor();
                }
                else if (EntryViewCountParentPancakePancakeView != null)
                {
                    EntryViewCountParentPancakePancakeView.Border.Color = Utils.GetPrimaryButtonColor();
                }

                if (entryView.ClassId == "PhoneNumber")
                {
                    model.PhoneNumberErrorText = null;
                }
                else if (entryView.ClassId == "Password")
                {
                    model.PasswordErrorText = null;
                }
                else if (entryView.ClassId == "ConfirmPassword")
                {
                    model.ConfirmPasswordErrorText = null;
                }
                else
                {
                    model.EmailErrorText = null;
                }
            }
        }

        /// <summary>
        /// The highlight is kept while the entry holds text, so only an empty field returns to the
        /// secondary border colour.
        /// </summary>
        void EntryField_UnFocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (sender is Entry entryView)
            {
                if (!string.IsNullOrEmpty(entryView.Text))
                {
                    return;
                }

                var EntryViewCountPancakePaneView = entryView.Parent as PancakeView;
                var EntryViewCountParentPancakePancakeView = entryView.Parent.Parent as PancakeView;

                if (EntryViewCountPancakePaneView != null)
                {
                    EntryViewCountPancakePaneView.Border.Color = Utils.GetSecondaryEntryBorderColor();
                    return;
                }

                if (EntryViewCountParentPancakePancakeView != null)
                {
                    EntryViewCountParentPancakePancakeView.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }
            }
        }

        /// <summary>
        /// Flips PasswordField masking and sets the tapped image's source to match the new state;
        /// the sender must be an Image.
        /// </summary>
        void HideShowPassword_Tapped(System.Object sender, System.EventArgs e)
        {
            var imgSource = (Image)sender;

            if (PasswordField.IsPassword is true)
            {
                imgSource.Source = "ic_hide_password";
                PasswordField.IsPassword = false;
            }
            else
            {
                imgSource.Source = "ic_show_password";
                PasswordField.IsPassword = true;
            }
        }

        /// <summary>
        /// Same toggle as above, applied to ConfirmPasswordField.
        /// </summary>
        void HideShowConfirmPassword_Tapped(System.Object sender, System.EventArgs e)
        {
            var imgSource = (Image)sender;

            if (ConfirmPasswordField.IsPassword is true)
            {
                imgSource.Source = "ic_hide_password";
                ConfirmPasswordField.IsPassword = false;
            }
            else
            {
                imgSource.Source = "ic_show_password";
                ConfirmPasswordField.IsPassword = true;
            }
        }

        /// <summary>
        /// Writes the text back without spaces, e.g. typing "a b@x" leaves "ab@x" in the entry.
        /// </summary>
        void Email_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length > 0)
            {
                ((Entry)sender).Text = e.NewTextValue.Replace(" ", "");
            }
        }

        /// <summary>
        /// Returning true consumes the back press, so the result of CheckIsALoadingPopup decides
        /// whether the page handles it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
