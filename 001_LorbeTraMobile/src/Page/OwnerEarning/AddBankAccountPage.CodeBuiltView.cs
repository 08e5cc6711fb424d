/*
 * Builds the add-bank-account form entirely in code: each control binds by property name to a
 * member of AddBankAccountPageModel, so the page's BindingContext supplies the values and
 * commands. Every field is followed by a red error label created by CreateErrorLabel. HideWhenNull
 * attaches a DataTrigger that hides an element while its bound value is null, which keeps the
 * error labels and the statement preview out of view until the page model sets something.
 */
using Rg.Plugins.Popup.Services;
using System;
using LorbeTra.Mobile.PageModel.OwnerEarning;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    public partial class AddBankAccountPage : ContentPage
    {
        private void InitializeLayout()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            // The paths come from nameof, which checks the names at compile time only; at run time
            // they resolve against whatever object is the BindingContext.
            backButton.SetBinding(Button.CommandProperty, nameof(AddBankAccountPageModel.BackCommand));

            var accountNameEntry = new Entry { Placeholder = "Account holder name" };
            accountNameEntry.SetBinding(Entry.TextProperty, nameof(AddBankAccountPageModel.AccountName));
            var accountNameErrorLabel = CreateErrorLabel(nameof(AddBankAccountPageModel.AccountNameError));

            var bankNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            bankNameLabel.SetBinding(Label.TextProperty, nameof(AddBankAccountPageModel.BankName));
            // The Frame stands in for a picker: its label shows the bound BankName, and the tap
            // recognizer below runs PopBankCommand.
            var bankPicker = new Frame { AutomationId = "BankPicker", Padding = new Thickness(12), HasShadow = false, Content = bankNameLabel };
            var bankTap = new TapGestureRecognizer();
            bankTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AddBankAccountPageModel.PopBankCommand));
            bankPicker.GestureRecognizers.Add(bankTap);
            var bankNameErrorLabel = CreateErrorLabel(nameof(AddBankAccountPageModel.BankNameError));

            // Keyboard.Numeric only picks the on-screen keyboard; the bound BankAccountNumber
            // still receives the entry's text as a string.
            var accountNumberEntry = new Entry { Placeholder = "Bank account number", Keyboard = Keyboard.Numeric };
            accountNumberEntry.SetBinding(Entry.TextProperty, nameof(AddBankAccountPageModel.BankAccountNumber));
            var accountNumberErrorLabel = CreateErrorLabel(nameof(AddBankAccountPageModel.BankAccountNumberError));

            var statementImage = new Image { Aspect = Aspect.AspectFit, HeightRequest = 200 };
            statementImage.SetBinding(Image.SourceProperty, nameof(AddBankAccountPageModel.UploadedBankStatement));
            // While no statement is uploaded, hiding the image stops its 200-unit HeightRequest
            // from leaving an empty gap inside the upload frame.
            HideWhenNull(statementImage, typeof(Image), nameof(AddBankAccountPageModel.UploadedBankStatement));

            var uploadFrame = new Frame
            {
                Padding = new Thickness(12),
                HasShadow = false,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = "Upload bank statement", HorizontalOptions = LayoutOptions.Center },
                        statementImage
                    }
                }
            };
            var photoTap = new TapGestureRecognizer();
            photoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AddBankAccountPageModel.TakePhotoCommand));
            // The recognizer sits on the whole frame, so tapping the caption or the preview image
            // runs TakePhotoCommand.
            uploadFrame.GestureRecognizers.Add(photoTap);

            var clearPhotoButton = new Button { Text = "Remove photo" };
            clearPhotoButton.SetBinding(Button.CommandProperty, nameof(AddBankAccountPageModel.ClearPhotoCommand));
            var bankStatementErrorLabel = CreateErrorLabel(nameof(AddBankAccountPageModel.BankStatementError));

            var confirmButton = new Button { Text = "Confirm" };
            confirmButton.SetBinding(Button.CommandProperty, nameof(AddBankAccountPageModel.ConfirmDetailCommand));

            // The order of Children sets the on-screen order from top to bottom, which places each
            // error label directly under the field it reports on.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(16),
                    Spacing = 8,
                    Children =
                    {
                        backButton,
                        new Label { Text = "Account holder name" },
                        accountNameEntry,
                        accountNameErrorLabel,
                        new Label { Text = "Bank" },
                        bankPicker,
                        bankNameErrorLabel,
                        new Label { Text = "Account number" },
                        accountNumberEntry,
                        accountNumberErrorLabel,
                        new Label { Text = "Bank statement" },
                        uploadFrame,
                        clearPhotoButton,
                        bankStatementErrorLabel,
                        confirmButton
                    }
                }
            };
        }

        /// <summary>
        /// The label's text and visibility both follow the same path: it is hidden while the value
        /// is null and shows whatever text the page model sets.
        /// </summary>
        private static Label CreateErrorLabel(string path)
        {
            var label = new Label { TextColor = Color.Red, FontSize = 12 };
            label.SetBinding(Label.TextProperty, path);
            HideWhenNull(label, typeof(Label), path);
            return label;
        }

        private static void HideWhenNull(VisualElement element, Type targetType, string path)
        {
            // Value = null matches only a null value; an empty string does not match, so the
            // element stays visible. The targetType passed in has to fit the element the trigger
            // is attached to, for example typeof(Label) for a label.
            var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = null };
            // When the bound value stops being null, the trigger no longer applies and IsVisible
            // returns to its previous value.
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            element.Triggers.Add(trigger);
        }
    }
}
