/*
 * Code-behind for the add-address page that recolours the PancakeView border around an entry field
 * as it gains or loses focus. On focus, the colour depends on the page model's IsOwner flag, and
 * the model's AddressError is cleared. On unfocus, the border resets to the secondary entry colour
 * only when the entry is empty.
 */
using LorbeTra.Mobile.PageModel.CarAvailability;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddressPage : ContentPage
    {
        public AddAddressPage()
        {
            InitializeComponent();
        }

        void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                // Assumes the BindingContext is an AddAddressPageModel; both IsOwner and
                // AddressError are read from it.
                var bindingContext = (BindingContext as AddAddressPageModel);
                if (entry.Parent is PancakeView view)
                {
                    if (bindingContext.IsOwner == true)
                    {
                        view.Border.Color = Utils.GetOwnerPrimaryBackgroundColor();
                    }
                    else
                    {
                        view.Border.Color = Utils.GetPrimaryButtonColor();
                    }
                }
                // Runs for every focused Entry, even one whose parent is not a PancakeView.
                bindingContext.AddressError = null;
            }


        }
        void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                // A filled entry keeps its focus colour after losing focus; only an empty one
                // reverts.
                if (!string.IsNullOrEmpty(entry.Text)) { return; }
                if (entry.Parent is PancakeView view)
                {
                    view.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }
            }
        }
    }
}
