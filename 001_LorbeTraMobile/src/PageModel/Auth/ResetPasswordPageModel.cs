/*
 * Drives a phone-based password reset in three steps: send a one-time code, verify it, then submit
 * a new password through IAuthService. The phone number sent with every request is built the same
 * way, the trimmed country code directly followed by PhoneNumber. A successful send starts a
 * 60-second countdown, and resending is refused until it reaches zero. NextAsync acts as the
 * verify button until IsOTPVerified becomes true, and after that it submits the password. Every
 * handler shares the IsPressEnabled guard, which blocks overlapping presses.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class ResetPasswordPageModel : BasePageModel
    {
        /// <summary>
        /// Injected service used for three calls: resending the reset code, verifying it, and
        /// resetting the password.
        /// </summary>
        private readonly IAuthService _authService;
        private ICommand _NextCommand;
        public ICommand NextCommand
        {
            get => _NextCommand;
            set
            {
                if (Equals(_NextCommand, value))
                    return;

                _NextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        private ICommand _PopCountryCodeCommand;
        public ICommand PopCountryCodeCommand
        {
            get => _PopCountryCodeCommand;
            set
            {
                if (Equals(_PopCountryCodeCommand, value))
                    return;

                _PopCountryCodeCommand = value;
                RaisePropertyChanged(nameof(PopCountryCodeCommand));
            }
        }
        private ICommand _SendOTPCommand;
        public ICommand SendOTPCommand
        {
            get => _SendOTPCommand;
            set
            {
                if (Equals(_SendOTPCommand, value))
                    return;

                _SendOTPCommand = value;
                RaisePropertyChanged(nameof(SendOTPCommand));
            }
        }

        private ICommand _VerifyCodeCommand;
        public ICommand VerifyCodeCommand
        {
            get => _VerifyCodeCommand;
            set
            {
                if (Equals(_VerifyCodeCommand, value))
                    return;

                _VerifyCodeCommand = value;
                RaisePropertyChanged(nameof(VerifyCodeCommand));
            }
        }

        /// <summary>
        /// Starts as "+60". It passes through Utils.TrimmedCountrycode before it is prefixed to
        /// PhoneNumber in every service call.
        /// </summary>
        private string _CountryCode = "+60";
        public string CountryCode
        {
            get => _CountryCode;
            set
            {
                if (string.Equals(_CountryCode, value, StringComparison.Ordinal))
                    return;

                _CountryCode = value;
                RaisePropertyChanged(nameof(CountryCode));
            }
        }

        private string _PhoneNumber;
        public string PhoneNumber
        {
            get => _PhoneNumber;
            set
            {
                if (string.Equals(_PhoneNumber, value, StringComparison.Ordinal))
                    return;

                _PhoneNumber = value;
                RaisePropertyChanged(nameof(PhoneNumber));
            }
        }

        /// <summary>
        /// Each error text is only ever set by validation in this class, always with a trailing
        /// space appended to the formatted message.
        /// </summary>
        private string _PhoneNumberErrorText;
        public string PhoneNumberErrorText
        {
            get => _PhoneNumberErrorText;
            set
            {
                if (string.Equals(_PhoneNumberErrorText, value, StringComparison.Ordinal))
                    return;

                _PhoneNumberErrorText = value;
                RaisePropertyChanged(nameof(PhoneNumberErrorText));
            }
        }

        private string _Code;
        public string Code
        {
            get => _Code;
            set
            {
                if (string.Equals(_Code, value, StringComparison.Ordinal))
                    return;

                _Code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        private string _CodeErrorText;
        public string CodeErrorText
        {
            get => _CodeErrorText;
            set
            {
                if (string.Equals(_CodeErrorText, value, StringComparison.Ordinal))
                    return;

                _CodeErrorText = value;
                RaisePropertyChanged(nameof(CodeErrorText));
            }
        }

        private string _Password;
        public string Password
        {
            get => _Password;
            set
            {
                if (string.Equals(_Password, value, StringComparison.Ordinal))
                    return;

                _Password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }

        private string _PasswordErrorText;
        public string PasswordErrorText
        {
            get => _PasswordErrorText;
            set
            {
                if (string.Equals(_PasswordErrorText, value, StringComparison.Ordinal))
                    return;

                _PasswordErrorText = value;
                RaisePropertyChanged(nameof(PasswordErrorText));
            }
        }

        private string _ConfirmPassword;
        public string ConfirmPassword
        {
            get => _ConfirmPassword;
            set
            {
                if (string.Equals(_ConfirmPassword, value, StringComparison.Ordinal))
                    return;

                _ConfirmPassword = value;
                RaisePropertyChanged(nameof(ConfirmPassword));
            }
        }

        private string _ConfirmPasswordErrorText;
        public string ConfirmPasswordErrorText
        {
            get => _ConfirmPasswordErrorText;
            set
            {
                if (string.Equals(_ConfirmPasswordErrorText, value, StringComparison.Ordinal))
                    return;

                _ConfirmPasswordErrorText = value;
                RaisePropertyChanged(nameof(ConfirmPasswordErrorText));
            }
        }

        /// <summary>
        /// Starts as the "get code" resource text. SendOTPAsync switches it to the resend text on
        /// the first send attempt, even when that request fails.
        /// </summary>
        private string _GetCodeText = AppResources.GetCode;
        public string GetCodeText
        {
            get => _GetCodeText;
            set
            {
                if (string.Equals(_GetCodeText, value, StringComparison.Ordinal))
                    return;

                _GetCodeText = value;
                RaisePropertyChanged(nameof(GetCodeText));
            }
        }

        /// <summary>
        /// Remaining time formatted as "MM : SS". For example, 45 seconds left shows "00 : 45".
        /// </summary>
        private string _CountDown;
        public string CountDown
        {
            get => _CountDown;
            set
            {
                if (string.Equals(_CountDown, value, StringComparison.Ordinal))
                    return;

                _CountDown = value;
                RaisePropertyChanged(nameof(CountDown));
            }
        }

        /// <summary>
        /// Keeps the timer alive: the tick callback returns this value, and a false value stops the
        /// timer at its next tick.
        /// </summary>
        private bool _ContCountdown;
        public bool ContCountdown
        {
            get => _ContCountdown;
            set
            {
                if (_ContCountdown == value)
                    return;

                _ContCountdown = value;
                RaisePropertyChanged(nameof(ContCountdown));
            }
        }

        /// <summary>
        /// Only ever set to true, and only by a verification that returns a phone-verified user.
        /// </summary>
        private bool _AllowChangingPassword;
        public bool AllowChangingPassword
        {
            get => _AllowChangingPassword;
            set
            {
                if (_AllowChangingPassword == value)
                    return;

                _AllowChangingPassword = value;
                RaisePropertyChanged(nameof(AllowChangingPassword));
            }
        }

        /// <summary>
        /// Seconds left before another code may be requested. SendOTPAsync returns early while this
        /// is above zero.
        /// </summary>
        private int _iCountdown;
        private int iCountdown
        {
            get => _iCountdown;
            set
            {
                if (_iCountdown == value)
                    return;

                _iCountdown = value;
                RaisePropertyChanged(nameof(iCountdown));
            }
        }

        const int CountDownTime = 60;
        /// <summary>
        /// Chooses NextAsync's branch: false means verify the code, and true means validate and
        /// submit the new password.
        /// </summary>
        private bool IsOTPVerified;

        public ResetPasswordPageModel(IAuthService authService)
        {
            _authService = authService;

            NextCommand = new Command(async () => await NextAsync());
            PopCountryCodeCommand = new Command(async () => await PopCountryCodeAsync());
            SendOTPCommand = new Command(async () => await SendOTPAsync());
            VerifyCodeCommand = new Command(async () => await VerifyCodeAsync());
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            
            // Only clears the base-class first-load flag; nothing else happens on first
            // appearance.
            if (IsFirstLoad)
            {
                IsFirstLoad = false;
            }
        }

        private async Task PopCountryCodeAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // Opens the country code picker with no init data.
            await CoreMethods.PushPageModel<CountryCodePageModel>(null);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Device.StartTimer runs the callback every second on the UI thread until it returns
        /// false. Starting at 60, the first tick shows "00 : 59" and the sixtieth shows "00 : 00".
        /// The next tick takes the else branch, clears ContCountdown, shows "01 : 00" and stops the
        /// timer.
        /// </summary>
        private void StartCountDown()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Ends a timer whose ContCountdown was cleared while it waited for its next tick.
                if (!ContCountdown) return false;

                if (iCountdown > 0)
                {
                    iCountdown--;
                    ContCountdown = true;

                    var t = TimeSpan.FromSeconds(iCountdown);
                    CountDown = $"{t.Minutes:D2} : {t.Seconds:D2}";
                }
                else
                {
                    ContCountdown = false;
                    // After reaching zero, the display shows the full minute again rather than "00
                    // : 00".
                    var t1 = TimeSpan.FromSeconds(60);
                    CountDown = $"{t1.Minutes:D2} : {t1.Seconds:D2}";
                }

                return ContCountdown;
            });
        }
        private async Task SendOTPAsync()
        {
            // An empty phone number sets the error and skips the request; no countdown starts.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                PhoneNumberErrorText = string.Format(AppResources.IsRequired, AppResources.PhoneNumber) + " ";
                return;
            }

            //if countdown still running then still cant resend
            if (iCountdown > 0) return;

            // Clears the running flag before the request, so any timer still alive stops at its
            // next tick.
            ContCountdown = false;

            if (GetCodeText == AppResources.GetCode)
            {
                GetCodeText = AppResources.ResendCode;
            }

            // Only a true result starts the countdown. On false, iCountdown stays at zero, so the
            // user can retry straight away. StartCountDown runs before ContCountdown is set to
            // true, which works because the first tick comes a second later.
            if (await _authService.ResendResetPasswordOTP($"{Utils.TrimmedCountrycode(CountryCode)}{PhoneNumber}"))
            {
                iCountdown = CountDownTime;
                StartCountDown();
                ContCountdown = true;
            }
        }

        /// <summary>
        /// Checks the phone number first, then the code, and stops at the first missing field, so
        /// each call sets at most one error text.
        /// </summary>
        private bool ValidToChangePassword()
        {
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                PhoneNumberErrorText = string.Format(AppResources.IsRequired, AppResources.PhoneNumber) + " ";
                return false;
            }
            if (string.IsNullOrEmpty(Code))
            {
                CodeErrorText = string.Format(AppResources.IsRequired, AppResources.Code) + " ";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validation runs before the press guard, so a missing field shows its error even while
        /// another press is active.
        /// </summary>
        private async Task VerifyCodeAsync()
        {
            if (!ValidToChangePassword())
                return;

            // When called from NextAsync, the guard is released just before the call, so this
            // takes it again and verifies the code.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            VerifyOTPDTO dto = new VerifyOTPDTO();
            dto.OTP = Code;
            dto.PhoneNumber = $"{Utils.TrimmedCountrycode(CountryCode)}{PhoneNumber}";

            var user = await _authService.VerifyResetPasswordOTP(dto);
            // Only a non-null user with IsPhoneVerified true unlocks the password step. Any other
            // result leaves both flags unchanged and shows nothing from here.
            if (user != null && user?.IsPhoneVerified == true)
            {
                AllowChangingPassword = true;
                IsOTPVerified = true;
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// The format check through Utils.IsValidPassword comes before the match check, so a badly
        /// formed password is reported before any mismatch.
        /// </summary>
        private bool ValidPassword()
        {
            if (!Utils.IsValidPassword(Password))
            {
                PasswordErrorText = AppResources.InvalidPasswordFormat;
                return false;
            }
            if (Password != ConfirmPassword)
            {
                ConfirmPasswordErrorText = AppResources.PasswordNotSameConfirmPassword;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Before verification this works as the verify button; afterwards it validates the new
        /// password and submits it.
        /// </summary>
        private async Task NextAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            if (!IsOTPVerified)
            {
                // The guard is released before VerifyCodeAsync because that method checks and
                // takes the same flag itself.
                IsPressEnabled = true;
                await VerifyCodeAsync();
            }
            else if (ValidPassword())
            {
                // ConfirmPassword is sent, and ValidPassword has just ensured it equals Password.
                // A false result leaves the page open with no message from here.
                if (await _authService.ResetPassword($"{Utils.TrimmedCountrycode(CountryCode)}{PhoneNumber}", ConfirmPassword))
                {
                    Utils.ShowAlert(AppResources.Success, AppResources.PasswordResetSuccessfully);
                    // A successful reset shows a confirmation and then pops this page off the
                    // navigation stack.
                    await CoreMethods.PopPageModel(false, true);
                }
            }
            else
            {
                Utils.ShowAlert(AppResources.Error, AppResources.InvalidPasswordFormat);
            }

            // The guard is released on every path, including after a failed reset or a validation
            // error.
            IsPressEnabled = true;
        }
    }
}
