/*
 * Builds the identity-verification screen in code and wires every control to the page model by
 * property name, so the bindings resolve against whatever BindingContext the page is given. The
 * constructor assembles a header with back and skip buttons, three step rows made by CreateStep, a
 * completion label and a verify button. The IsAllDocSubmitted value drives both the label and the
 * button.
 */
using Akavache;
using FreshMvvm;
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyInfoPage : ContentPage
    {
        public VerifyInfoPage()
        {
            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(VerifyInfoPageModel.BackCommand));
            backButton.SetBinding(VisualElement.IsVisibleProperty, nameof(VerifyInfoPageModel.IsBackVisible));

            var skipButton = new Button { Text = "Skip" };
            skipButton.SetBinding(VisualElement.IsVisibleProperty, nameof(VerifyInfoPageModel.IsSkipVisible));
            skipButton.SetBinding(Button.CommandProperty, nameof(VerifyInfoPageModel.SkipCommand));

            // The empty ContentView with FillAndExpand takes up the spare width, which pushes the
            // skip button to the right edge.
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { backButton, new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand }, skipButton }
            };

            var allSubmittedLabel = new Label { Text = "All documents submitted" };
            allSubmittedLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(VerifyInfoPageModel.IsAllDocSubmitted));

            var verifyButton = new Button { Text = "Verify" };
            verifyButton.SetBinding(Button.CommandProperty, nameof(VerifyInfoPageModel.VerifyCommand));
            // This binds to the same property as the label above, so Verify can be pressed exactly
            // when "All documents submitted" is shown.
            verifyButton.SetBinding(VisualElement.IsEnabledProperty, nameof(VerifyInfoPageModel.IsAllDocSubmitted));

            Content = new StackLayout
            {
                Padding = new Thickness(16),
                Children =
                {
                    header,
                    CreateStep("Personal details", nameof(VerifyInfoPageModel.PersonalDetailsSubmitted)),
                    CreateStep("ID / License", nameof(VerifyInfoPageModel.IDLicenseSubmitted)),
                    CreateStep("Selfie", nameof(VerifyInfoPageModel.SelfieSubmitted)),
                    allSubmittedLabel,
                    verifyButton
                }
            };
        }

        /// <summary>
        /// Makes one step row. submittedPath names a bool property on the binding context, and that
        /// one value drives both the checkmark and the row's input handling.
        /// </summary>
        private static View CreateStep(string title, string submittedPath)
        {
            var doneLabel = new Label { Text = "✓", HorizontalOptions = LayoutOptions.End };
            doneLabel.SetBinding(VisualElement.IsVisibleProperty, submittedPath);

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label { Text = title, HorizontalOptions = LayoutOptions.FillAndExpand },
                    doneLabel
                }
            };
            // When the step is submitted, the whole row becomes input transparent, so touches pass
            // through it to what lies beneath.
            row.SetBinding(VisualElement.InputTransparentProperty, submittedPath);
            return row;
        }
    }
}
