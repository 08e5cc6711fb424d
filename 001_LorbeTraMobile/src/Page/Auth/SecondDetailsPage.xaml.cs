/*
 * Code-behind for a details form whose entries sit inside PancakeView containers and whose
 * BindingContext is expected to be a SecondDetailsPageModel. Focusing an entry highlights its
 * container border and clears the page model's error text for that field. Leaving a day or month
 * entry pads a single digit with a leading zero, and an entry left empty gets the secondary border
 * colour back. Text changes chain focus through the day, month and year entries, forward when a
 * part is filled and backward when one is cleared.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondDetailsPage : ContentPage
    {
        public SecondDetailsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The error to clear is chosen by ClassId; any Entry that is neither the phone nor the
        /// license number clears LicenseExpiredError, so the dd, mm and yy date parts all reset
        /// that one message.
        /// </summary>
        private void EntryField_Focused(object sender, FocusEventArgs e)
        {
            if (sender is Entry)
            {
                var pageModel = BindingContext as SecondDetailsPageModel;
                var editor = sender as Entry;
                var container = editor?.Parent as PancakeView;
                if (container != null)
                {
                    container.Border.Color = Utils.GetPrimaryButtonColor();
                }

                if (editor?.ClassId == "PersonalPhoneNumber")
                {
                    pageModel.PersonalPhoneNumberError = "";
                }
                else if (editor?.ClassId == "LicenseNumber")
                {
                    pageModel.LicenseNumberError = "";
                }
                else
                {
                    pageModel.LicenseExpiredError = "";
                }
            }
        }

        private void EntryField_UnFocused(object sender, FocusEventArgs e)
        {
            var pageModel = BindingContext as SecondDetailsPageModel;
            var editor = sender as Entry;
            if (editor != null)
            {           
                // Only day and month parts are normalised; the year part is left as typed.
                if (editor?.ClassId == "mm" || editor?.ClassId == "dd")
                {
                    if (editor?.Text?.Length == 1)
                    {
                        // A lone "0" is cleared rather than padded to "00", while a digit such as
                        // "7" parses below 10 and becomes "07".
                        if (editor.Text == "0")
                        {
                            editor.Text = "";
                        }
                        else
                        {
                            int.TryParse(editor.Text, out var day);
                            if (day < 10)
                            {
                                editor.Text = "0" + editor.Text;
                            }
                        }
                    }
                }

                // A field that still holds text keeps the primary highlight set on focus.
                if (!string.IsNullOrEmpty(editor?.Text))
                    return;

                var container = editor?.Parent as PancakeView;
                if (container != null)
                {
                    container.Border.Color = Utils.GetSecondaryEntryBorderColor();
                }
            }           
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            // Two characters in a part move focus forward, e.g. typing "12" in dd jumps to
            // MMEntry.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                if (entry?.ClassId == "dd")
                {
                    if (e.NewTextValue?.Length == 2)
                    {
                        MMEntry.Focus();
                    }
                }
                else if (entry?.ClassId == "mm")
                {
                    if (e.NewTextValue?.Length == 2)
                    {
                        YYEntry.Focus();
                    }
                }
            }
            else
            {
                // Clearing yy or mm steps focus back one part so backspacing runs across fields;
                // clearing dd moves nothing.
                if (entry?.ClassId == "yy")
                {
                    if (e.NewTextValue?.Length == 0)
                    {
                        MMEntry.Focus();
                    }
                }
                else if (entry?.ClassId == "mm")
                {
                    if (e.NewTextValue?.Length == 0)
                    {
                        DDEntry.Focus();
                    }
                }
            }
        }
    }
}
