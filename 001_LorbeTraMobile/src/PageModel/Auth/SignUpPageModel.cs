/*
 * Collects sign-up details, validates them, registers the account through IAuthService and moves
 * to OTP verification. The view binds the string properties. ContinueAsync first requires the
 * terms checkbox, then runs IsValidate, then RegisterAcc. On a non-null result it pushes
 * OTPPageModel with the same combined phone number used for registration. The country code comes
 * back from the picker page through ReverseInit, and the IsPressEnabled flag from the base class
 * blocks overlapping taps on the guarded commands.
 */
using Plugin.Media.Abstractions;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Utils = LorbeTra.Mobile.Utilities.Utils;
using AppResources = LorbeTra.Mobile.Resources.Language.AppResources;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class SignUpPageModel : BasePageModel
    {
        /// <summary>
        /// Called only from RegisterAcc.
        /// </summary>
        readonly IAuthService _authService;

        #region Commands

        /// <summary>
        /// Assigned once in the constructor, like the other commands; the equality check skips a
        /// notification when the same instance is set again.
        /// </summary>
        ICommand _popCountryCodeCommand;
        public ICommand PopCountryCodeCommand
        {
            get => _popCountryCodeCommand;
            set
            {
                if (Equals(_popCountryCodeCommand, value))
                    return;

                _popCountryCodeCommand = value;
                RaisePropertyChanged(nameof(PopCountryCodeCommand));
            }
        }

        ICommand _continueCommand;
        public ICommand ContinueCommand
        {
            get => _continueCommand;
            set
            {
                if (Equals(_continueCommand, value))
                    return;

                _continueCommand = value;
                RaisePropertyChanged(nameof(ContinueCommand));
            }
        }

        ICommand _tosCheckedCommand;
        public ICommand TosCheckedCommand
        {
            get => _tosCheckedCommand;
            set
            {
                if (Equals(_tosCheckedCommand, value))
                    return;

                _tosCheckedCommand = value;
                RaisePropertyChanged(nameof(TosCheckedCommand));
            }
        }

        ICommand _openTosCommand;
        public ICommand OpenTosCommand
        {
            get => _openTosCommand;
            set
            {
                if (Equals(_openTosCommand, value))
                    return;

                _openTosCommand = value;
                RaisePropertyChanged(nameof(OpenTosCommand));
            }
        }

        ICommand _openPPCommand;
        public ICommand OpenPPCommand
        {
            get => _openPPCommand;
            set
            {
                if (Equals(_openPPCommand, value))
                    return;

                _openPPCommand = value;
                RaisePropertyChanged(nameof(OpenPPCommand));
            }
        }
        #endregion

        #region Property

        /// <summary>
        /// Default prefix, used until ReverseInit returns a picked code. It is combined with
        /// PhoneNumber in both RegisterAcc and ContinueAsync.
        /// </summary>
        string _countryCode = "+60";
        public string CountryCode
        {
            get => _countryCode;
            set
            {
                // Ordinal comparison, so values that differ only in letter case count as a change
                // and raise a notification.
                if (string.Equals(_countryCode, value, StringComparison.Ordinal))
                    return;

                _countryCode = value;
                RaisePropertyChanged(nameof(CountryCode));
            }
        }

        string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal))
                    return;

                _phoneNumber = value;
                RaisePropertyChanged(nameof(PhoneNumber));


            }
        }

        string _password;
        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                _password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        string _confirmPassword;
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                if (string.Equals(_confirmPassword, value, StringComparison.Ordinal))
                    return;

                _confirmPassword = value;
                RaisePropertyChanged(nameof(ConfirmPassword));

            }
        }

        string _email;
        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;

                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        string _referralCode;
        public string ReferralCode
        {
            get => _referralCode;
            set
            {
                if (string.Equals(_referralCode, value, StringComparison.Ordinal))
                    return;

                _referralCode = value;
                RaisePropertyChanged(nameof(ReferralCode));
            }
        }

        /// <summary>
        /// IsValidate assigns the error texts when a check fails. No code in this class resets
        /// them, so a shown message stays until something else changes it.
        /// </summary>
        string _passwordErrorText;
        public string PasswordErrorText
        {
            get => _passwordErrorText;
            set
            {
                if (string.Equals(_passwordErrorText, value, StringComparison.Ordinal))
                    return;

                _passwordErrorText = value;
                RaisePropertyChanged(nameof(PasswordErrorText));
            }
        }

        string _phoneNumberErrorText;
        public string PhoneNumberErrorText
        {
            get => _phoneNumberErrorText;
            set
            {
                if (string.Equals(_phoneNumberErrorText, value, StringComparison.Ordinal))
                    return;

                _phoneNumberErrorText = value;
                RaisePropertyChanged(nameof(PhoneNumberErrorText));
            }
        }

        string _emailErrorText;
        public string EmailErrorText
        {
            get => _emailErrorText;
            set
            {
                if (string.Equals(_emailErrorText, value, StringComparison.Ordinal))
                    return;

                _emailErrorText = value;
                RaisePropertyChanged(nameof(EmailErrorText));
            }
        }

        string _confirmPasswordErrorText;
        public string ConfirmPasswordErrorText
        {
            get => _confirmPasswordErrorText;
            set
            {
                if (string.Equals(_confirmPasswordErrorText, value, StringComparison.Ordinal))
                    return;

                _confirmPasswordErrorText = value;
                RaisePropertyChanged(nameof(ConfirmPasswordErrorText));
            }
        }

        /// <summary>
        /// Toggled by TosCheckedCommand. ContinueAsync will not proceed while it is false.
        /// </summary>
        bool _isTncChecked;
        public bool IsTncChecked
        {
            get => _isTncChecked;
            set
            {
                if (_isTncChecked == value)
                    return;

                _isTncChecked = value;
                RaisePropertyChanged(nameof(IsTncChecked));
            }
        }

        #endregion

        /// <summary>
        /// Result of the latest registration attempt; null after a failed attempt, which keeps the
        /// user on this page.
        /// </summary>
        AuthUserDTO _authUserDTO;

        public SignUpPageModel(IAuthService authService)
        {
            _authService = authService;
            PopCountryCodeCommand = new Command(async () => await PopCountryCodeAsync());
            TosCheckedCommand = new Command(async () => await TosCheckedAsync());
            OpenTosCommand = new Command(async () => await OpenTosAsync());
            OpenPPCommand = new Command(async () => await OpenPPAsync());
            ContinueCommand = new Command(async () => await ContinueAsync());
        }

        /// <summary>
        /// The catch restores IsPressEnabled if opening the browser throws, so the other guarded
        /// commands are not left blocked.
        /// </summary>
        async Task OpenPPAsync()
        {
            try
            {
                if (!IsPressEnabled)
                    return;

                IsPressEnabled = false;

                await Browser.OpenAsync("https://www.rentalapp.example/privacy-policy/");
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                IsPressEnabled = true;
            }
        }

        /// <summary>
        /// Same pattern as OpenPPAsync, for the terms page.
        /// </summary>
        async Task OpenTosAsync()
        {
            try
            {
                if (!IsPressEnabled)
                    return;

                IsPressEnabled = false;

                await Browser.OpenAsync("https://www.rentalapp.example/term-of-service/");
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                IsPressEnabled = true;
            }
        }

        /// <summary>
        /// Flips the checkbox on each call. It has no IsPressEnabled guard, so it still works while
        /// another command is running.
        /// </summary>
        async Task TosCheckedAsync()
        {
            IsTncChecked = !IsTncChecked;
        }

        /// <summary>
        /// Checks run in the order phone, password, confirmation, email and stop at the first
        /// failure, so one call sets at most one error text before returning false.
        /// </summary>
        bool IsValidate()
        {
            if (!Utils.IsValidPhoneNumber(PhoneNumber))
            {
                PhoneNumberErrorText = string.Format(AppResources.IsRequired, AppResources.PhoneNumber) + " ";
                return false;
            }

            if (!Utils.IsValidPassword(Password))
            {
                PasswordErrorText = AppResources.InvalidPasswordFormat;
                return false;
            }

            // The string operator compares ordinally: "Abc1" and "abc1" are different, and a
            // trailing space also makes them differ.
            if (Password != ConfirmPassword)
            {
                ConfirmPasswordErrorText = AppResources.PasswordNotSameConfirmPassword;
                return false;
            }

            if (!Utils.IsValidEmail(Email))
            {
                EmailErrorText = AppResources.InvalidEmailFormat;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order matters: press guard, terms checkbox, field validation, then loading popup and
        /// registration. Earlier failures return before the popup appears or the flag changes.
        /// </summary>
        async Task ContinueAsync()
        {
            if (!IsPressEnabled)
                return;

            // Checked before validation, so unchecked terms give an alert and set no field error
            // texts.
            if (!IsTncChecked)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.AgreeToTOS, "Ok");

                return;
            }

            if (!IsValidate())
                return;

            // The popup opens before the flag is cleared, and both are undone on each path below
            // that returns normally.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            IsPressEnabled = false;
            _authUserDTO = await RegisterAcc();
            // A null result means no account data came back: the popup is hidden and the form
            // stays editable for another try.
            if (_authUserDTO is null)
            {
                await PopupUtils.HideLoadingPopupAsync();
                IsPressEnabled = true;
                return;
            }
            
            var viewModel = new OTPViewModel();
            viewModel.IsCarOwner = false;
            // Built exactly as in RegisterAcc, so OTP targets the registered number; change both
            // together. Example: CountryCode "+60" with PhoneNumber "123456789" gives
            // TrimmedCountrycode("+60") followed directly by "123456789", with no separator.
            viewModel.PhoneNumber = $"{Utils.TrimmedCountrycode(CountryCode)}{PhoneNumber}";

            // The loading popup is hidden only after the push completes, so it stays visible over
            // the transition.
            await CoreMethods.PushPageModel<OTPPageModel>(viewModel, false, true);
            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the country code picker. The flag is restored once the push finishes, not when the
        /// picker closes; the chosen code arrives later through ReverseInit.
        /// </summary>
        async Task PopCountryCodeAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<CountryCodePageModel>(null, false, true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Maps the form fields onto RegisterAccDTO. ReferralCode goes in as IntroducerCode and may
        /// be null or empty, since IsValidate does not check it.
        /// </summary>
        async Task<AuthUserDTO> RegisterAcc()
        {
            var vm = new RegisterAccDTO();
            vm.PhoneNumber = $"{Utils.TrimmedCountrycode(CountryCode)}{PhoneNumber}";
            vm.Password = Password;
            vm.Email = Email;
            vm.IntroducerCode = ReferralCode;


            return await _authService.RegisterNewAccount(vm);
        }

        /// <summary>
        /// Receives data when a page pushed from here pops back. Only a non-empty string replaces
        /// CountryCode; null, an empty string or any other type keeps the current prefix.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            if (returnedData is string value && !string.IsNullOrEmpty(value))
            {
                CountryCode = value;
            }
        }
    }
}
