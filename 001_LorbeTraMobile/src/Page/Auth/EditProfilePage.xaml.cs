/*
 * Highlights the rounded border around a profile entry field while the user edits it and clears
 * the page model's address error when the address field gains focus. When an entry loses focus,
 * its highlight is removed only if it is empty, so filled fields keep the primary color.
 */
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        private void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                var model = this.BindingContext as EditProfilePageModel;
                var entryField = sender as Entry;
                // Entries not placed directly inside a PancakeView are still handled but get no
                // border color change.
                var border = entryField.Parent as Xamarin.Forms.PancakeView.PancakeView;

                if (border != null)
                {
                    border.Border.Color = Utils.GetPrimaryButtonColor();
                }

                switch (entryField.ClassId)
                {
                    case "Address":
                        model.AddressError = null;
                        break;
                }
            }
        }

        private void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                var entryField = sender as Entry;

                // Non-empty entries keep the focused color.
                if (!string.IsNullOrEmpty(entryField.Text))
                {
                    return;
                }

                var border = entryField.Parent as Xamarin.Forms.PancakeView.PancakeView;

                if (border != null)
                {
                    border.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the system back navigation; false lets it proceed.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
