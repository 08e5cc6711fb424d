/*
 * Runs the phone-and-password sign-in screen. The user picks a country code on
 * CountryCodePageModel, which comes back through ReverseInit, and then types a phone number and
 * password. LoginCommand checks that both are filled in, joins the trimmed country code with the
 * number, and calls IAuthService.Login. A verified phone goes to the main page, an unverified one
 * goes to OTP verification with the full number, and a null result shows an error alert. The
 * inherited IsPressEnabled flag stops each command from running twice at once.
 */
using FreshMvvm;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;

namespace LorbeTra.Mobile.PageModel.Auth {
    public class LoginPageModel : BasePageModel {
        private readonly IAuthService _authService;

        ICommand _popCountryCodeCommand;
        public ICommand PopCountryCodeCommand {
            get => _popCountryCodeCommand;
            set {
                // Each property here returns early on an equal value, so bindings are notified
                // only on a real change.
                if (Equals(_popCountryCodeCommand, value)) return;
                _popCountryCodeCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _loginCommand;
        public ICommand LoginCommand {
            get => _loginCommand;
            set {
                if (Equals(_loginCommand, value)) return;
                _loginCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _forgotPasswordCommand;
        public ICommand ForgotPasswordCommand {
            get => _forgotPasswordCommand;
            set {
                if (Equals(_forgotPasswordCommand, value)) return;
                _forgotPasswordCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts as "+60" and is replaced only by a non-empty code from ReverseInit; LoginAsync
        /// passes it through Utils.TrimmedCountrycode before use.
        /// </summary>
        string _countryCode = "+60";
        public string CountryCode {
            get => _countryCode;
            set {
                if (string.Equals(_countryCode, value, StringComparison.Ordinal)) return;
                _countryCode = value;
                RaisePropertyChanged();
            }
        }

        string _phoneNumber;
        public string PhoneNumber {
            get => _phoneNumber;
            set {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal)) {
                    return;
                }
                _phoneNumber = value;
                RaisePropertyChanged();
            }
        }

        string _password;
        public string Password {
            get => _password;
            set {
                if (string.Equals(_password, value, StringComparison.Ordinal)) {
                    return;
                }
                _password = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// IsValidate fills these with a localized "is required" message plus a trailing space.
        /// </summary>
        string _phoneNumberError;
        public string PhoneNumberError {
            get => _phoneNumberError;
            set {
                if (string.Equals(_phoneNumberError, value, StringComparison.Ordinal)) {
                    return;
                }
                _phoneNumberError = value;
                RaisePropertyChanged();
            }
        }

        string _passwordError;
        public string PasswordError {
            get => _passwordError;
            set {
                if (string.Equals(_passwordError, value, StringComparison.Ordinal)) {
                    return;
                }
                _passwordError = value;
                RaisePropertyChanged();
            }
        }

        public LoginPageModel(IAuthService authService) {
            _authService = authService;

            PopCountryCodeCommand = new Command(async () => await PopCountryCodeAsync());

            LoginCommand = new Command(async () => await LoginAsync());

            ForgotPasswordCommand = new Command(async () => await ForgotPasswordAsync());
        }

        private async Task ForgotPasswordAsync() {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // Pushes ResetPasswordPageModel with true as its init data.
            await CoreMethods.PushPageModel<ResetPasswordPageModel>(true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Stops at the first empty field, so when both are blank only PhoneNumberError is set.
        /// Only emptiness is checked, not format.
        /// </summary>
        private bool IsValidate() {
            if (string.IsNullOrEmpty(PhoneNumber)) {
                PhoneNumberError = string.Format(AppResources.IsRequired, AppResources.PhoneNumber) + " ";
                return false;
            }
            if (string.IsNullOrEmpty(Password)) {
                PasswordError = string.Format(AppResources.IsRequired, AppResources.Password) + " ";
                return false;
            }
            return true;
        }

        private async Task LoginAsync() {
            // The busy check comes before validation, and the flag is cleared only after
            // validation passes, so a failed validation leaves the buttons usable.
            if (!IsPressEnabled) return;
            if (!IsValidate()) return;

            IsPressEnabled = false;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // The phone number is appended exactly as typed, and this combined string is also what
            // the OTP page receives.
            string fullPhoneNumber = Utils.TrimmedCountrycode(CountryCode) + PhoneNumber;
            AuthUserDTO result = await _authService.Login(fullPhoneNumber, Password);

            await PopupUtils.HideLoadingPopupAsync();

            // A null DTO counts as a failed login; otherwise IsPhoneVerified chooses between the
            // main page and OTP verification.
            if (result != null) {
                if (result.IsPhoneVerified) {
                    await PopupUtils.ShowLoadingPopupAsync("Loading...");

                    App.GoToMainPage();

                    await PopupUtils.HideLoadingPopupAsync();
                } else {
                    // This login path always sets IsCarOwner to false.
                    var otpViewModel = new OTPViewModel() {
                        IsCarOwner = false,
                        PhoneNumber = fullPhoneNumber
                    };

                    await CoreMethods.PushPageModel<OTPPageModel>(otpViewModel);
                }
            } else {
                await CoreMethods.DisplayAlert(AppResources.Error, AppResources.FailedToLogin, "OK");
            }

            // Runs after every outcome, including after App.GoToMainPage.
            IsPressEnabled = true;
        }

        private async Task PopCountryCodeAsync() {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<CountryCodePageModel>();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Receives data from a page popped off this one; only a non-empty string replaces the
        /// country code, so other data or an empty string keeps the current value.
        /// </summary>
        public override void ReverseInit(object returnedData) {
            base.ReverseInit(returnedData);

            if (returnedData is string code) {
                if (!string.IsNullOrEmpty(code)) {
                    CountryCode = code;
                }
            }
        }
    }
}
