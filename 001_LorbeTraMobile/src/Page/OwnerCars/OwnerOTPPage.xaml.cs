/*
 * Code-behind for a page of four chained entry cells. Each text change asks the bound page model
 * to recheck whether the form can be submitted. Focus then moves to the next cell after input, or
 * back to the previous cell when a cell is cleared. The hardware back button is handled through
 * PopupUtils.
 */
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerOTPPage : ContentPage
    {
        public OwnerOTPPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by all cells, and it relies on each entry's ClassId matching its field name.
        /// </summary>
        private void entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;
            if (BindingContext is OwnerOTPPageModel ownerOTPPageModel)
            {
                ownerOTPPageModel.CheckValidToSubmit();
            }

            // For example, typing into "entry2" focuses entry3, while the last cell, "entry3",
            // keeps focus.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // go to next cell
                switch (entry.ClassId)
                {
                    case "entry":
                        entry1.Focus();
                        break;
                    case "entry1":
                        entry2.Focus();
                        break;
                    case "entry2":
                        entry3.Focus();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // return last cell
                switch (entry.ClassId)
                {
                    // Clearing the first cell, "entry", moves focus nowhere.
                    case "entry1":
                        // "this." is needed because the local variable entry hides the field.
                        this.entry.Focus();
                        break;
                    case "entry2":
                        entry1.Focus();
                        break;
                    case "entry3":
                        entry2.Focus();
                        break;
                    default:
                        break;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
