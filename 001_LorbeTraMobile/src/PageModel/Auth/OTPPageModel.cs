/*
 * Drives a four-box one-time-code screen. Init takes the phone number and owner flag from an
 * OTPViewModel and starts a 180-second countdown ticked once per second by a Device timer. The
 * digit properties are joined into the code sent to VerifyOTP. A verified result initialises push
 * notifications, chooses the next page by IsOwner and drops the OTP page from navigation.
 * Resending is allowed only once the counter reaches zero, and a successful resend restarts the
 * countdown.
 */
using Akavache;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class OTPPageModel : BasePageModel
    {
        /// <summary>
        /// Initialised only after a successful OTP verification, before navigating away.
        /// </summary>
        private readonly IPushNotificationService _pushNotificationService;
        /// <summary>
        /// Verifies the entered code and requests resends for PhoneNumber.
        /// </summary>
        private readonly IAuthService _authService;
        #region Command
        ICommand nextCommand;
        /// <summary>
        /// Command and property setters share one pattern: no notification when the value is
        /// unchanged, otherwise the field is stored and PropertyChanged is raised with a literal
        /// name.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return nextCommand;
            }
            set
            {
                if (Equals(nextCommand, value))
                {
                    return;
                }
                nextCommand = value;
                RaisePropertyChanged("NextCommand");
            }
        }

        ICommand resendOTPCommand;
        public ICommand ResendOTPCommand
        {
            get
            {
                return resendOTPCommand;
            }
            set
            {
                if (Equals(resendOTPCommand, value))
                {
                    return;
                }
                resendOTPCommand = value;
                RaisePropertyChanged("ResendOTPCommand");
            }
        }
        #endregion

        #region Properties
        string phoneNumber;
        public string PhoneNumber
        {
            get
            {
                return phoneNumber;
            }
            set
            {
                if (string.Equals(phoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                phoneNumber = value;
                RaisePropertyChanged("PhoneNumber");
            }
        }
        bool validToSubmit;
        /// <summary>
        /// Recomputed by CheckValidToSubmit; NextAsync does not consult it.
        /// </summary>
        public bool ValidToSubmit
        {
            get
            {
                return validToSubmit;
            }
            set
            {
                if (validToSubmit == value)
                {
                    return;
                }
                validToSubmit = value;
                RaisePropertyChanged("ValidToSubmit");
            }
        }
        string firstdigit;
        /// <summary>
        /// One of four single-box values that NextAsync concatenates in First, Second, Third,
        /// Fourth order to build the code.
        /// </summary>
        public string FirstDigit
        {
            get
            {
                return firstdigit;
            }
            set
            {
                if (string.Equals(firstdigit, value, StringComparison.Ordinal))
                {
                    return;
                }
                firstdigit = value;
                RaisePropertyChanged("FirstDigit");
            }
        }
        string seconddigit;
        public string SecondDigit
        {
            get
            {
                return seconddigit;
            }
            set
            {
                if (string.Equals(seconddigit, value, StringComparison.Ordinal))
                {
                    return;
                }
                seconddigit = value;
                RaisePropertyChanged("SecondDigit");
            }
        }
        string thirddigit;
        public string ThirdDigit
        {
            get
            {
                return thirddigit;
            }
            set
            {
                if (string.Equals(thirddigit, value, StringComparison.Ordinal))
                {
                    return;
                }
                thirddigit = value;
                RaisePropertyChanged("ThirdDigit");
            }
        }
        string fourthdigit;
        public string FourthDigit
        {
            get
            {
                return fourthdigit;
            }
            set
            {
                if (string.Equals(fourthdigit, value, StringComparison.Ordinal))
                {
                    return;
                }
                fourthdigit = value;
                RaisePropertyChanged("FourthDigit");
            }
        }

        string countdown;
        /// <summary>
        /// Text in "MM : SS" form written by the timer; it stays null until the first tick, one
        /// second after StartCountDown.
        /// </summary>
        public string CountDown
        {
            get
            {
                return countdown;
            }
            set
            {
                if (string.Equals(countdown, value, StringComparison.Ordinal))
                {
                    return;
                }
                countdown = value;
                RaisePropertyChanged("CountDown");
            }
        }

        bool contcountdown = true;
        /// <summary>
        /// Shared stop flag for the timer: when false, the next tick returns false and the Device
        /// timer ends; the timer also sets it false itself once the count is used up.
        /// </summary>
        public bool ContCountdown
        {
            get
            {
                return contcountdown;
            }
            set
            {
                if (contcountdown == value)
                {
                    return;
                }
                contcountdown = value;
                RaisePropertyChanged("ContCountdown");
            }
        }

        bool isOwner = true;
        /// <summary>
        /// Defaults to true, so Init without an OTPViewModel routes a verified user to
        /// OwnerPendingApprovalPageModel.
        /// </summary>
        public bool IsOwner
        {
            get
            {
                return isOwner;
            }
            set
            {
                if (isOwner == value)
                {
                    return;
                }
                isOwner = value;
                RaisePropertyChanged("IsOwner");
            }
        }


        #endregion
        private readonly Random _random = new Random();
        /// <summary>
        /// Seconds left before a resend is allowed; the timer decrements it and ResendOTPAsync
        /// refuses while it is above zero.
        /// </summary>
        int iCountdown = 180;//3mins
        /// <summary>
        /// Blocks overlapping resend requests while one ResendOTP call is awaited.
        /// </summary>
        bool isResending;
        public OTPPageModel(IAuthService authService, IPushNotificationService pushNotificationService)
        {
            _authService = authService;
            _pushNotificationService = pushNotificationService;
            NextCommand = new Command(async () => await NextAsync());
            ResendOTPCommand = new Command(async () => await ResendOTPAsync());
        }

        /// <summary>
        /// Reads phone number and owner flag only when initData is an OTPViewModel; any other value
        /// keeps the defaults of a null phone and owner true. The countdown starts in both cases.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is OTPViewModel viewModel)
            {
                PhoneNumber = viewModel.PhoneNumber;
                IsOwner = viewModel.IsCarOwner;
            }
            StartCountDown();
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);           
        }

        private async Task NextAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            VerifyOTPDTO verifyOTPDTO = new VerifyOTPDTO();
            // Digits "4", "0", "7", "2" give "4072"; a null digit contributes nothing, so an empty
            // box yields a shorter code.
            verifyOTPDTO.OTP = FirstDigit + SecondDigit + ThirdDigit + FourthDigit;
            verifyOTPDTO.PhoneNumber = PhoneNumber;
            AuthUserDTO user = await _authService.VerifyOTP(verifyOTPDTO);
            // Proceeds only when a user comes back with IsPhoneVerified true; any other result
            // leaves the user on this page with presses re-enabled.
            if (user != null && user?.IsPhoneVerified == true)
            {                
                _pushNotificationService.InitOneSignal();
                if (IsOwner)
                {
                    await CoreMethods.PushPageModel<OwnerPendingApprovalPageModel>();
                }
                else
                {
                    await CoreMethods.PushPageModel<VerifyInfoPageModel>();
                }
                // Runs after the next page is pushed, so going back from that page does not return
                // to the OTP screen.
                RemoveCurrentPage();
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// ValidToSubmit becomes true only when all four digit strings are non-null and non-empty;
        /// three filled boxes and an empty fourth give false.
        /// </summary>
        public void CheckValidToSubmit()
        {
            if (string.IsNullOrEmpty(FirstDigit?.ToString()) ||
                string.IsNullOrEmpty(SecondDigit?.ToString()) ||
                string.IsNullOrEmpty(ThirdDigit?.ToString()) ||
                string.IsNullOrEmpty(FourthDigit?.ToString()))
            {
                ValidToSubmit = false;
            }
            else
            {
                ValidToSubmit = true;
            }
        }

        private void StartCountDown()
        {
            // Each call registers a new one-second timer that keeps running while the callback
            // returns true. From 180, the first tick sets iCountdown to 179 and CountDown to "02 :
            // 59". The tick that reaches 0 shows "00 : 00". The next tick finds 0, sets
            // ContCountdown false and stops.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (ContCountdown == false)
                {
                    return false;
                }
                if (iCountdown > 0)
                {
                    iCountdown--;
                    var time = TimeSpan.FromSeconds(iCountdown);
                    CountDown = string.Format("{0:D2} : {1:D2}", time.Minutes, time.Seconds);
                    ContCountdown = true;
                    return ContCountdown;
                }
                else
                {
                    ContCountdown = false;
                    return ContCountdown;
                }
            });
        }
        private async Task ResendOTPAsync()
        {
            // Ignored while the countdown is still running or a resend is in flight, so the first
            // resend is possible only after the timer has reached zero.
            if (iCountdown > 0 || isResending)
            {
                return;
            }
            isResending = true;
            // Stops any timer still registered: its next tick sees the flag false and returns
            // false.
            ContCountdown = false;                      
            bool isResendOTPSuccessfully;
            try
            {
                isResendOTPSuccessfully = await _authService.ResendOTP(PhoneNumber);
            }
            finally
            {
                // Reset even when ResendOTP throws, so a failed call does not block later resends;
                // the exception still propagates to the caller.
                isResending = false;
            }
            if (isResendOTPSuccessfully)
            {
                // Success puts the counter back to 180 seconds and starts a new timer.
                // ContCountdown is set true right after, before that timer's first tick, so the
                // new timer keeps running. On failure the counter stays at zero and the user can
                // retry.
                iCountdown = 180;
                StartCountDown();
                ContCountdown = true;
            }
        }

        /// <summary>
        /// Searches two stacks: the navigation of the first page in the current stack, and the
        /// current page's own stack. It removes the first OTPPage found in each, and each removal
        /// is guarded by an Any check so nothing is removed when no OTPPage is present.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var stack = CurrentPage.Navigation?.NavigationStack;
            var nav = stack?.FirstOrDefault()?.Navigation;

            if (nav != null)
            {
                if (nav.NavigationStack.Any(x => x is OTPPage))
                    nav.RemovePage(nav.NavigationStack.FirstOrDefault(x => x is OTPPage));
            }

            if (stack != null)
            {
                if (stack.Any(x => x is OTPPage))
                    CurrentPage.Navigation.RemovePage(stack.FirstOrDefault(x => x is OTPPage));
            }

        }
    }
}
