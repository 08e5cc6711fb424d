/*
 * Runs a four-digit verification code screen for one car. Init stores the car id passed in, loads
 * the stored username into PhoneNumber and starts a 180-second countdown. Each time the view
 * appears, a code is requested for that car, and then the terms page is removed from the
 * navigation stacks. Next joins the four digit strings and sends them with the car id for
 * verification, moving to the pending approval page on success. Resend works only once the
 * countdown has reached zero. The timer callback and the resend path share iCountdown and
 * ContCountdown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DataStore;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Page.OwnerCars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerOTPPageModel : BasePageModel
    {
        readonly SecurityTokenDataStore _securityTokenDataStore;
        readonly IAuthService _authService;
        private readonly ICarOwnerService _carOwnerService;

        private ICommand _nextCommand;
        private ICommand _resendOTPCommand;
        private string _phoneNumber;
        private bool _validToSubmit;
        private string _firstDigit;
        private string _secondDigit;
        private string _thirdDigit;
        private string _fourthDigit;
        private string _countDown;
        /// <summary>
        /// Car whose code is requested and verified; stays 0 when Init receives anything other than
        /// an int.
        /// </summary>
        private int _carId;

        public ICommand NextCommand
        {
            get { return _nextCommand; }
            set
            {
                if (Equals(_nextCommand, value)) return;
                _nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        public ICommand ResendOTPCommand
        {
            get { return _resendOTPCommand; }
            set
            {
                if (Equals(_resendOTPCommand, value)) return;
                _resendOTPCommand = value;
                RaisePropertyChanged(nameof(ResendOTPCommand));
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal)) return;
                _phoneNumber = value;
                RaisePropertyChanged(nameof(PhoneNumber));
            }
        }

        public bool ValidToSubmit
        {
            get { return _validToSubmit; }
            set
            {
                if (_validToSubmit == value) return;
                _validToSubmit = value;
                RaisePropertyChanged(nameof(ValidToSubmit));
            }
        }

        public string FirstDigit
        {
            get { return _firstDigit; }
            set
            {
                if (string.Equals(_firstDigit, value, StringComparison.Ordinal)) return;
                _firstDigit = value;
                RaisePropertyChanged(nameof(FirstDigit));
            }
        }

        public string SecondDigit
        {
            get { return _secondDigit; }
            set
            {
                if (string.Equals(_secondDigit, value, StringComparison.Ordinal)) return;
                _secondDigit = value;
                RaisePropertyChanged(nameof(SecondDigit));
            }
        }

        public string ThirdDigit
        {
            get { return _thirdDigit; }
            set
            {
                if (string.Equals(_thirdDigit, value, StringComparison.Ordinal)) return;
                _thirdDigit = value;
                RaisePropertyChanged(nameof(ThirdDigit));
            }
        }

        public string FourthDigit
        {
            get { return _fourthDigit; }
            set
            {
                if (string.Equals(_fourthDigit, value, StringComparison.Ordinal)) return;
                _fourthDigit = value;
                RaisePropertyChanged(nameof(FourthDigit));
            }
        }

        public string CountDown
        {
            get { return _countDown; }
            set
            {
                if (string.Equals(_countDown, value, StringComparison.Ordinal)) return;
                _countDown = value;
                RaisePropertyChanged(nameof(CountDown));
            }
        }

        public bool ContCountdown
        {
            get { return _contCountdown; }
            set
            {
                if (_contCountdown == value) return;
                _contCountdown = value;
                RaisePropertyChanged(nameof(ContCountdown));
            }
        }

        public int CarId
        {
            get { return _carId; }
            set
            {
                if (_carId == value) return;
                _carId = value;
                RaisePropertyChanged(nameof(CarId));
            }
        }

        /// <summary>
        /// Starts true so the first timer ticks keep running; once it is false, the next tick
        /// returns false and the timer stops.
        /// </summary>
        private bool _contCountdown = true;
        readonly Random _random = new Random();
        /// <summary>
        /// Seconds left before resend is allowed; the first tick lowers it to 179 before anything
        /// is shown.
        /// </summary>
        private int iCountdown = 180;

        public OwnerOTPPageModel(IAuthService authService, SecurityTokenDataStore securityTokenDataStore, ICarOwnerService carOwnerService)
        {
            _authService = authService;
            _securityTokenDataStore = securityTokenDataStore;
            _carOwnerService = carOwnerService;

            // Neither command uses CanExecute; repeated taps are stopped inside the methods, by
            // IsPressEnabled for Next and by the remaining countdown for Resend.
            NextCommand = new Command(async () => await NextAsync());
            ResendOTPCommand = new Command(async () => await ResendOTPAsync());
        }

        /// <summary>
        /// Runs as async void, so the countdown only starts after the username lookup completes.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (initData is int id)
                CarId = id;

            PhoneNumber = await _securityTokenDataStore.GetUsername();

            StartCountDown();
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The returned bool is not used here; removing the terms page waits until this request
            // has finished.
            await GetCarOwnerOTP();

            RemovePageBefore();
        }

        #region Get OTP From API
        /// <summary>
        /// Passes the service result through unchanged; ResendOTPAsync uses it to decide whether to
        /// restart the countdown.
        /// </summary>
        private async Task<bool> GetCarOwnerOTP()
        {
            var result = await _carOwnerService.GetCarOTP(CarId);

            return result;
        }
        #endregion

        #region Button Clicked

        private async Task NextAsync()
        {
            // Blocks a second submission while a verification call is in progress; the flag is set
            // back to true whether verification passes or fails.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var dto = new VerifyCarOTPDTO();
            // For example, digits "1", "2", "3" and "4" give "1234"; a null digit adds nothing, so
            // the code sent is shorter.
            dto.OTP = FirstDigit + SecondDigit + ThirdDigit + FourthDigit;
            dto.CarId = CarId;

            var result = await _carOwnerService.VerifyCarOTP(dto);

            if (result)
            {
                await CoreMethods.PushPageModel<OwnerPendingApprovalPageModel>();
            }

            IsPressEnabled = true;
        }
        #endregion

        #region ValidToSubmit

        /// <summary>
        /// Sets ValidToSubmit to true only when all four digits are non-null and non-empty; this
        /// class never calls it itself.
        /// </summary>
        public void CheckValidToSubmit()
        {
            if (string.IsNullOrEmpty(FirstDigit?.ToString())
                || string.IsNullOrEmpty(SecondDigit?.ToString())
                || string.IsNullOrEmpty(ThirdDigit?.ToString())
                || string.IsNullOrEmpty(FourthDigit?.ToString()))
            {
                ValidToSubmit = false;
                return;
            }

            ValidToSubmit = true;
        }
        #endregion

        #region CountDown
        private void StartCountDown()
        {
            // The callback runs every second, and returning true schedules the next tick.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Lets a cleared flag stop this timer even when seconds remain.
                if (!ContCountdown)
                {
                    return false;
                }

                if (iCountdown > 0)
                {
                    --iCountdown;
                    var time = TimeSpan.FromSeconds(iCountdown);
                    // For example, 179 shows "02 : 59" and 65 shows "01 : 05"; minutes never go
                    // above 2 because the count starts at 180.
                    CountDown = String.Format("{0:D2} : {1:D2}", time.Minutes, time.Seconds);

                    ContCountdown = true;
                    return ContCountdown;
                }
                else
                {
                    // At zero the timer ends, and from then on iCountdown of 0 lets ResendOTPAsync
                    // through.
                    ContCountdown = false;
                    return ContCountdown;
                }
            });
        }

        private async Task ResendOTPAsync()
        {
            // Only the remaining seconds are checked here, not the flag.
            if (iCountdown > 0)
            {
                return;
            }
            // If the request fails, the flag stays false and iCountdown stays 0, so the user can
            // tap resend again.
            ContCountdown = false;

            var result = await GetCarOwnerOTP();
            if (result)
            {
                iCountdown = 180;
                StartCountDown();
                // Set right after StartTimer, a second before the first tick, so that tick sees
                // true and keeps counting.
                ContCountdown = true;
            }
        }
        #endregion

        /// <summary>
        /// Searches two stacks: the one reached through the first page of the current stack, and
        /// the current page's own stack. In each, only the first OwnerDocTncPage found is removed.
        /// </summary>
        private void RemovePageBefore()
        {
            var navigation = CurrentPage?.Navigation?.NavigationStack;
            var modalNavigation = CurrentPage.Navigation;
            var firstNavigation = navigation?.FirstOrDefault()?.Navigation;

            if (firstNavigation != null)
            {
                if (firstNavigation.NavigationStack.Any(x => x is OwnerDocTncPage))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerDocTncPage));
            }

            // Works on the list read at the start of the method, before the first block removed
            // anything.
            if (navigation != null)
            {
                if (navigation.Any(x => x is OwnerDocTncPage))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerDocTncPage));
            }
        }
    }
}
