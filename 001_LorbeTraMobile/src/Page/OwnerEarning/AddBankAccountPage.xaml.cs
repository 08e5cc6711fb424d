/*
 * Code-behind for a bank account form whose entry fields react to focus: on focus, the enclosing
 * PancakeView border takes the owner primary color and that field's validation error on the
 * AddBankAccountPageModel binding context is cleared; on unfocus with empty text, the border
 * returns to the secondary color.
 */
using LorbeTra.Mobile.PageModel.OwnerEarning;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBankAccountPage : ContentPage
    {
        public AddBankAccountPage()
        {
            InitializeLayout();
        }

        private void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                var bindingContext = this.BindingContext as AddBankAccountPageModel;
                if (entry.Parent is PancakeView pancakeView) pancakeView.Border.Color = Utils.GetOwnerPrimaryBackgroundColor();
                // Any ClassId other than AccountName or BankAccountNumber falls through to
                // clearing BankNameError.
                if (entry.ClassId == "AccountName") bindingContext.AccountNameError = null;
                else if (entry.ClassId == "BankAccountNumber") bindingContext.BankAccountNumberError = null;
                else bindingContext.BankNameError = null;
            }
        }

        private void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                // A filled field keeps its highlighted border, so only empty fields revert.
                if (!string.IsNullOrEmpty(entry.Text)) return;
                var pancakeView = entry.Parent as PancakeView;
                // The grandparent is the fallback when the entry sits one level deeper inside its
                // PancakeView.
                var pancakeView2 = (entry.Parent).Parent as PancakeView;
                if (pancakeView != null) pancakeView.Border.Color = Utils.GetSecondaryEntryBorderColor();
                else if (pancakeView2 != null) pancakeView2.Border.Color = Utils.GetSecondaryEntryBorderColor();
            }
        }
    }
}
