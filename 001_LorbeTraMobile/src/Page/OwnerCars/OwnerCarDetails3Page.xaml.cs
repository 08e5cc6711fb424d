/*
 * Code-behind for a form page that changes entry border colors on focus and clears the page
 * model's validation errors. An Entry set inside a PancakeView gets the owner primary color as its
 * border on focus. An empty Entry gets the secondary border color back when it loses focus.
 * Focusing an insurance or road-tax field, told apart by ClassId, sets the matching error property
 * on the page model to null. The hardware back button is decided by PopupUtils.
 */
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Syncfusion.XForms.MaskedEdit;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerCarDetails3Page : ContentPage
    {
        public OwnerCarDetails3Page()
        {
            InitializeComponent();
        }

        private void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entryField)
            {
                var viewModel = BindingContext as OwnerCarDetails3PageModel;

                if (entryField.Parent is PancakeView borderView)
                {
                    borderView.Border.Color = Utils.GetOwnerPrimaryBackgroundColor();
                }

                // These ClassId strings must match the ClassId values set on the fields in XAML,
                // or the error is not cleared.
                if (entryField.ClassId == "InsuranceProvider"
                    || entryField.ClassId == "SumInsuredValue"
                    || entryField.ClassId == "CarInsuranceExpiryDate")
                {
                    viewModel.CarInsuranceError = null;
                }

            }
        }


        private void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entryField)
            {
                // A field that holds text keeps the focus color, so only empty fields go back to
                // the default border.
                if (!string.IsNullOrEmpty(entryField.Text))
                    return;

                if (entryField.Parent is PancakeView borderView)
                {
                    borderView.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }
            }
        }

        private void Mask_Focused(object sender, FocusEventArgs e)
        {
            if (sender is SfMaskedEdit entryField)
            {
                var viewModel = BindingContext as OwnerCarDetails3PageModel;

                // Either road-tax date clears RoadTaxError and returns before the insurance check.
                if (entryField.ClassId == "RoadTaxExpiryDate"
                    || entryField.ClassId == "RoadTaxStartDate")
                {
                    viewModel.RoadTaxError = null;
                    return;
                }

                if (entryField.ClassId == "CarInsuranceExpiryDate")
                {
                    viewModel.CarInsuranceError = null;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // In Xamarin.Forms, returning true cancels the back navigation, so the result of
            // CheckIsALoadingPopup decides whether the page can be left.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
