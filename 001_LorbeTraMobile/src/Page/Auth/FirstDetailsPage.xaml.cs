/*
 * Code-behind for a details form whose entries sit inside PancakeView borders. Focusing an entry
 * paints its border with the primary button color and, for the main fields, clears the matching
 * error on the bound FirstDetailsPageModel. Leaving an entry that is empty restores the secondary
 * border color. Three date entries (dd, mm, yy) pad one-digit day and month values on unfocus, and
 * move focus forward once two characters are typed and back when a field is emptied.
 */
#pragma warning disable CS0436 // Type conflicts with imported type
using System;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstDetailsPage : ContentPage
    {
        public FirstDetailsPage()
        {
            InitializeComponent();
        }

        private void EntryField_Focused(object sender, FocusEventArgs e)
        {

            if (sender is Entry)
            {
                // The model is obtained with an as cast and used without a null check, so
                // BindingContext must be a FirstDetailsPageModel by the time any entry gets focus.
                var model = BindingContext as FirstDetailsPageModel;
                Entry entry = (sender as Entry);
                PancakeView pv = entry.Parent as PancakeView;

                if (pv != null)
                {
                    pv.Border.Color = LorbeTra.Mobile.Utilities.Utils.GetPrimaryButtonColor();
                }

                // Any ClassId not listed here, including an unset one, falls through to clearing
                // AddressError.
                if (entry.ClassId == "FirstName" || entry.ClassId == "LastName")
                    model.NameError = "";
                else if (entry.ClassId == "IdentificationNumber")
                    model.ICError = "";
                else if (entry.ClassId == "Age")
                    model.AgeError = "";
                else if (entry.ClassId == "Gender")
                    model.GenderError = "";
                else if (entry.ClassId == "Race")
                    model.RaceError = "";
                else
                    model.AddressError = "";
            }
        }

        private void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry)
            {
                Entry entry = (sender as Entry);

                // A filled entry keeps the primary border after losing focus; only an empty one
                // reverts.
                if (!String.IsNullOrEmpty(entry.Text))
                    return;

                PancakeView pv = entry.Parent as PancakeView;

                if (pv != null)
                {
                    pv.Border.Color = LorbeTra.Mobile.Utilities.Utils.GetSecondaryEntryBorderColor();
                }

            }
        }

        /// <summary>
        /// Same highlighting as EntryField_Focused, but no error on the model is cleared for the
        /// date entries.
        /// </summary>
        private void DDEntry_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry)
            {
                Entry entry = (sender as Entry);
                PancakeView pv = entry.Parent as PancakeView;

                if (pv != null)
                {
                    pv.Border.Color = LorbeTra.Mobile.Utilities.Utils.GetPrimaryButtonColor();
                }
            }
        }

        private void DDEntry_Unfocused(object sender, FocusEventArgs e)
        {
            var entry = sender as Entry;

            if (entry != null)
            {
                if (entry.ClassId == "mm" || entry.ClassId == "dd")
                {
                    // Example: "7" becomes "07", while a lone "0" is emptied instead. A non-digit
                    // character fails TryParse, which sets temp to 0, so it gets padded too.
                    if (entry.Text?.Length == 1)
                    {
                        if (entry.Text == "0")
                            entry.Text = "";
                        else
                        {
                            int temp = 1;
                            int.TryParse(entry.Text, out temp);

                            if (temp < 10)
                                entry.Text = "0" + entry.Text;
                        }
                    }
                }

                // Padding runs before this check, so a padded value still counts as filled and
                // keeps its highlight.
                if (!String.IsNullOrEmpty(entry.Text))
                    return;

                PancakeView pv = entry.Parent as PancakeView;

                if (pv != null)
                {
                    pv.Border.Color = LorbeTra.Mobile.Utilities.Utils.GetSecondaryEntryBorderColor();
                }
            }
        }
        /// <summary>
        /// Typing a second character moves dd to mm and mm to yy; emptying yy moves back to mm and
        /// emptying mm moves back to dd. The yy entry never moves focus forward.
        /// </summary>
        private void DDEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            if (!String.IsNullOrEmpty(e.NewTextValue))
            {
                if (entry.ClassId == "dd")
                {
                    if (e.NewTextValue?.Length == 2)
                        MMEntry.Focus();
                }
                else if (entry.ClassId == "mm")
                {
                    if (e.NewTextValue?.Length == 2)
                        YYEntry.Focus();
                }
            }
            else
            {
                if (entry.ClassId == "yy")
                {
                    // A null NewTextValue makes this comparison false, so no focus change happens
                    // in that case.
                    if (e.NewTextValue?.Length == 0)
                        MMEntry.Focus();
                }
                else if (entry.ClassId == "mm")
                {
                    if (e.NewTextValue?.Length == 0)
                        DDEntry.Focus();
                }
            }
        }
    }
}
#pragma warning restore CS0436 // Type conflicts with imported type
