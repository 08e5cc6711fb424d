/*
 * Builds the login screen in code, binding controls by LoginPageModel member names.
 */
using LorbeTra.Mobile.PageModel.Auth;

using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Error labels stay hidden while their bound error text is null or empty.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button { Text = "<", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(LoginPageModel.BackCommand));

            var countryCodeLabel = new Label { VerticalOptions = LayoutOptions.Center };
            countryCodeLabel.SetBinding(Label.TextProperty, nameof(LoginPageModel.CountryCode));
            var countryCodeTap = new TapGestureRecognizer();
            countryCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(LoginPageModel.PopCountryCodeCommand));
            countryCodeLabel.GestureRecognizers.Add(countryCodeTap);

            PhoneNumberField = new Entry
            {
                Placeholder = "Phone number",
                Keyboard = Keyboard.Telephone,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            PhoneNumberField.SetBinding(Entry.TextProperty, nameof(LoginPageModel.PhoneNumber));

            var phoneNumberRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { countryCodeLabel, PhoneNumberField }
            };

            var phoneNumberErrorLabel = new Label { TextColor = Color.Red };
            phoneNumberErrorLabel.SetBinding(Label.TextProperty, nameof(LoginPageModel.PhoneNumberError));
            phoneNumberErrorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(LoginPageModel.PhoneNumberError), converter: new IsNotNullOrEmptyConverter()));

            PasswordField = new Entry { Placeholder = "Password", IsPassword = true };
            PasswordField.SetBinding(Entry.TextProperty, nameof(LoginPageModel.Password));

            var passwordErrorLabel = new Label { TextColor = Color.Red };
            passwordErrorLabel.SetBinding(Label.TextProperty, nameof(LoginPageModel.PasswordError));
            passwordErrorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(LoginPageModel.PasswordError), converter: new IsNotNullOrEmptyConverter()));

            var forgotPasswordButton = new Button { Text = "Forgot password?", HorizontalOptions = LayoutOptions.End };
            forgotPasswordButton.SetBinding(Button.CommandProperty, nameof(LoginPageModel.ForgotPasswordCommand));

            var loginButton = new Button { Text = "Login" };
            loginButton.SetBinding(Button.CommandProperty, nameof(LoginPageModel.LoginCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Spacing = 10,
                    Children =
                    {
                        backButton,
                        phoneNumberRow,
                        phoneNumberErrorLabel,
                        PasswordField,
                        passwordErrorLabel,
                        forgotPasswordButton,
                        loginButton
                    }
                }
            };
        }
    }
}
