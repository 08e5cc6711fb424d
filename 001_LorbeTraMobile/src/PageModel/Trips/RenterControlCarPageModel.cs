/*
 * Drives the screen a renter sees while a rental is running. A one-second timer counts down to the
 * trip's end time and updates a remaining-time text and a progress value. Commands open trip
 * detail, extend the period, start self return, call the other party, contact help or end the
 * session. TripViewModel arrives through Init and must be set before the first tick and before
 * ViewIsAppearing, since both dereference it. The button handlers share IsPressEnabled so that
 * taps are ignored while one navigation or request is pending.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterControlCarPageModel : BasePageModel
    {
        #region Member Variables

        private readonly IRenterService _renterService;
        private readonly IPickupReturnService _pickupReturnService;

        /// <summary>
        /// A 1000 ms interval with the default AutoReset, so Elapsed fires repeatedly on a
        /// thread-pool thread until stopped. It is started in the constructor, on every appearance
        /// and after an extension, and stopped on disappearance or when the countdown reaches zero.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(1000);

        #endregion Member Variables

        #region Properties

        private ICommand _goExtendPeriodCommand;

        public ICommand GoExtendPeriodCommand
        {
            get { return _goExtendPeriodCommand; }
            set
            {
                if (Equals(_goExtendPeriodCommand, value))
                    return;

                _goExtendPeriodCommand = value;
                RaisePropertyChanged(nameof(GoExtendPeriodCommand));
            }
        }

        private ICommand _goTripDetailCommand;

        public ICommand GoTripDetailCommand
        {
            get { return _goTripDetailCommand; }
            set
            {
                if (Equals(_goTripDetailCommand, value))
                    return;

                _goTripDetailCommand = value;
                RaisePropertyChanged(nameof(GoTripDetailCommand));
            }
        }

        private ICommand _endSessonCommand;

        public ICommand EndSessonCommand
        {
            get { return _endSessonCommand; }
            set
            {
                if (Equals(_endSessonCommand, value))
                    return;

                _endSessonCommand = value;
                RaisePropertyChanged(nameof(EndSessonCommand));
            }
        }

        private ICommand _returnCarScanCommand;

        public ICommand ReturnCarScanCommand
        {
            get { return _returnCarScanCommand; }
            set
            {
                if (Equals(_returnCarScanCommand, value))
                    return;

                _returnCarScanCommand = value;
                RaisePropertyChanged(nameof(ReturnCarScanCommand));
            }
        }

        private ICommand _callCommand;

        public ICommand CallCommand
        {
            get { return _callCommand; }
            set
            {
                if (Equals(_callCommand, value))
                    return;

                _callCommand = value;
                RaisePropertyChanged(nameof(CallCommand));
            }
        }

        private ICommand _contactHelpCenterCommand;

        public ICommand ContactHelpCenterCommand
        {
            get { return _contactHelpCenterCommand; }
            set
            {
                if (Equals(_contactHelpCenterCommand, value))
                    return;

                _contactHelpCenterCommand = value;
                RaisePropertyChanged(nameof(ContactHelpCenterCommand));
            }
        }

        private ICommand _popImageCommand;

        public ICommand PopImageCommand
        {
            get { return _popImageCommand; }
            set
            {
                if (Equals(_popImageCommand, value))
                    return;

                _popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }

        private TripViewModel _triptViewModel;

        public TripViewModel TripViewModel
        {
            get { return _triptViewModel; }
            set
            {
                if (Equals(_triptViewModel, value))
                    return;

                _triptViewModel = value;
                RaisePropertyChanged(nameof(TripViewModel));
            }
        }

        /// <summary>
        /// Countdown text in "hh:mm:ss" form, written by Timer_Elapsed; the hour part can exceed
        /// 24. EndSessonAsync also shows it in the loading popup.
        /// </summary>
        private string _remainingTime;

        public string RemainingTime
        {
            get => _remainingTime;
            set
            {
                if (string.Equals(_remainingTime, value, StringComparison.Ordinal))
                    return;

                _remainingTime = value;
                RaisePropertyChanged(nameof(RemainingTime));
            }
        }

        private string _roleName;

        public string RoleName
        {
            get => _roleName;
            set
            {
                if (string.Equals(_roleName, value, StringComparison.Ordinal))
                    return;

                _roleName = value;
                RaisePropertyChanged(nameof(RoleName));
            }
        }

        /// <summary>
        /// Percentage of the rental period still left, truncated to an int; 0 once the end time has
        /// passed.
        /// </summary>
        private int _remainingProgress;

        public int RemainingProgress
        {
            get => _remainingProgress;
            set
            {
                if (_remainingProgress == value)
                    return;

                _remainingProgress = value;
                RaisePropertyChanged(nameof(RemainingProgress));
            }
        }

        #endregion Properties

        #region Constructors

        public RenterControlCarPageModel(IRenterService renterService, IPickupReturnService pickupReturnService)
        {
            _renterService = renterService;
            _pickupReturnService = pickupReturnService;
            // Each command wraps an async method; Command does not await the lambda, so exceptions
            // escaping these methods are not observed by the caller.
            GoExtendPeriodCommand = new Command(async () => await GoExtendPeriodAsync());
            GoTripDetailCommand = new Command(async () => await GoTripDetailAsync());
            ReturnCarScanCommand = new Command(async () => await ReturnCarScanAsync());
            CallCommand = new Command(async () => await CallAsync());
            EndSessonCommand = new Command(async () => await EndSessonAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            // The bound command parameter is converted with ToString, so the binding must pass a
            // non-null value, used as the image URL.
            PopImageCommand = new Command(async (imageUrl) => await PopImageAsync(imageUrl.ToString()));
            // Elapsed runs off the UI thread; BeginInvokeOnMainThread queues each tick so the
            // property changes reach bindings on the main thread.
            _timer.Elapsed += (s, e) => Device.BeginInvokeOnMainThread(() => Timer_Elapsed(s, e));
            // The first tick comes one second after construction, which gives Init time to assign
            // TripViewModel.
            _timer.Start();
        }

        #endregion Constructors

        #region Methods

        private async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        private async Task CallAsync()
        {
            // On iOS the stored number is dialled as is, and elsewhere a "+" is prefixed. Any
            // exception from Launcher is caught and ignored, so a failed dial ends silently.
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync($"tel:{TripViewModel.DasherPhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:+{TripViewModel.DasherPhoneNumber}");
                }
            }
            catch (Exception)
            {
            }

        }

        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        private async Task EndSessonAsync()
        {

            // The flag is shared by all navigation commands, so a double tap or a tap on another
            // button while this runs is dropped.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // Cancelling the confirmation re-enables presses before returning; every later path
            // also re-enables them after hiding the loading popup.
            var isConfirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.Confirm, AppResources.SuretoEnd, AppResources.Confirm, AppResources.Cancel);
            if (!isConfirm)
            {
                IsPressEnabled = true;
                return;
            }

            await PopupUtils.ShowLoadingPopupAsync(RemainingTime);
            var updateStatus = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.RentalSessionEnd,
                QRCode = TripViewModel.QRCode,
                RentalRole = RentalRole.Guest,
                CarRentalRequestId = TripViewModel.CarRentalRequestId
            };

            // The server marks the rental as ended in the guest role. Only on success is the local
            // status updated, the end-session page pushed and this page removed from the stack so
            // back navigation skips it. On failure the loading popup is hidden with no message.
            var result = await _pickupReturnService.UpdateCarRentalStatus(updateStatus);
            if (result)
            {
                TripViewModel.RentalStatus = RentalStatus.RentalSessionEnd;
                await CoreMethods.PushPageModel<RenterEndSessionPageModel>(TripViewModel);
                RemoveCurrentPageBefore();
            }
            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        private async Task ReturnCarScanAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<RenterSelfReturnPageModel>(TripViewModel);
            IsPressEnabled = true;
        }

        private async Task GoTripDetailAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TripDetailPageModel>(TripViewModel);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Compares against local DateTime.Now, so EndTime is treated as local time. An end time
        /// exactly equal to now still counts as valid.
        /// </summary>
        public bool CheckIsValidToExtend()
        {
            if (TripViewModel.EndTime < DateTime.Now)
                return false;

            return true;
        }

        private async Task GoExtendPeriodAsync()
        {
            if (!IsPressEnabled)
                return;

            // The check runs before presses are disabled, so showing the alert leaves the buttons
            // usable.
            var checkResult = CheckIsValidToExtend();
            if (!checkResult)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.NotAllowToExtend, "Ok");
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<ExtendRentalPeriodPageModel>(TripViewModel);
            IsPressEnabled = true;
        }

        #endregion Methods

        /// <summary>
        /// Runs every second, marshalled from a System.Timers thread onto the UI thread; it recomputes the
        /// countdown text and the progress percentage from TripViewModel's start and end times.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Example: start 10:00, end 12:00, now 11:30. The total is 7200 s and the remaining
            // time is 1800 s, giving "00:30:00" and a progress of 25. If now is before StartTime,
            // the remaining time exceeds the total and progress goes above 100.
            var totalPeriod = TripViewModel.EndTime - TripViewModel.StartTime;
            var remainigPeriod = TripViewModel.EndTime - DateTime.Now;

            // At or past the end, the display is pinned to zero and the timer stops. A later Start
            // from ViewIsAppearing just hits this branch again on the next tick.
            if (remainigPeriod.TotalSeconds <= 0)
            {
                RemainingTime = "0:00:00";
                RemainingProgress = 0;
                _timer.Stop();
                return;
            }

            // TimeSpan.Hours only covers 0 to 23, so whole days are folded in. For example, 1 day
            // 3 h 5 min 9 s becomes "27:05:09".
            var hours = remainigPeriod.Days * 24 + remainigPeriod.Hours;
            RemainingTime = $"{hours:00}:{remainigPeriod.Minutes:00}:{remainigPeriod.Seconds:00}";
            RemainingProgress = (int)(remainigPeriod.TotalSeconds / totalPeriod.TotalSeconds * 100);
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other type of initData leaves TripViewModel as it was.
            if (initData is TripViewModel permitTripDetail)
            {
                TripViewModel = permitTripDetail;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Restarted on every appearance because ViewIsDisappearing stops it, for example while
            // a pushed page is on top.
            _timer.Start();

            if (IsFirstLoad)
            {
                // The role label depends only on whether ReturnMethod equals
                // CarPickupMethod.SelfPickup: Host if it does, Runner otherwise. This runs,
                // together with the stack cleanup, only on the first load.
                RoleName = TripViewModel.ReturnMethod == CarPickupMethod.SelfPickup ? AppResources.Host : AppResources.Runner;
                RemovePageBefore();
            }
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            _timer.Stop();
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Data returned from a popped page is treated as the number of minutes added when it
            // is an int. Zero means nothing changed. Otherwise the timer is restarted, in case it
            // had stopped at zero, and EndTime is moved. The period label is rebuilt in "dd MMM,
            // hh:mmtt" form, and "refreshTrips" is broadcast with this page model as sender.
            if (returnedData is int extendedMinutes)
            {
                if (extendedMinutes != 0)
                {
                    _timer.Start();
                    TripViewModel.EndTime = TripViewModel.EndTime.AddMinutes(extendedMinutes);
                    TripViewModel.CarRentalPeriod = $"{TripViewModel.StartTime:dd MMM, hh:mmtt} - {TripViewModel.EndTime:dd MMM, hh:mmtt}";
                    MessagingCenter.Send(this, "refreshTrips");
                }

            }
        }

        /// <summary>
        /// Removes the first RenterUploadDamagedPhotoPage found, so back navigation from this
        /// screen does not return to it. Two navigation objects are checked: the one of the first
        /// page in the stack and the current page's own. In each, only the first match is removed,
        /// and a null navigation is skipped.
        /// </summary>
        private void RemovePageBefore()
        {
            var navigation = CurrentPage.Navigation?.NavigationStack;
            var navigationCurr = CurrentPage.Navigation;
            var nav = navigation?.FirstOrDefault()?.Navigation;

            if (nav != null)
            {
                if (nav.NavigationStack.Any(x => x is RenterUploadDamagedPhotoPage))
                {
                    nav.RemovePage(nav.NavigationStack.FirstOrDefault(x => x is RenterUploadDamagedPhotoPage));
                }
            }

            if (navigation != null)
            {
                if (navigation.Any(x => x is RenterUploadDamagedPhotoPage))
                {
                    navigationCurr.RemovePage(navigation.FirstOrDefault(x => x is RenterUploadDamagedPhotoPage));
                }
            }
        }


        /// <summary>
        /// Same two-stack search as RemovePageBefore, but it removes the RenterControlCarPage. It
        /// is called after the end-session page has been pushed, so that page sits above the
        /// removed one.
        /// </summary>
        private void RemoveCurrentPageBefore()
        {
            var navigation = CurrentPage.Navigation?.NavigationStack;
            var navigationCurr = CurrentPage.Navigation;
            var nav = navigation?.FirstOrDefault()?.Navigation;

            if (nav != null)
            {
                if (nav.NavigationStack.Any(x => x is RenterControlCarPage))
                {
                    nav.RemovePage(nav.NavigationStack.FirstOrDefault(x => x is RenterControlCarPage));
                }
            }

            if (navigation != null)
            {
                if (navigation.Any(x => x is RenterControlCarPage))
                {
                    navigationCurr.RemovePage(navigation.FirstOrDefault(x => x is RenterControlCarPage));
                }
            }
        }
    }
}
