/*
 * Lets a renter pick a date range and pickup and drop-off times for one car, then checks the
 * choice and hands it back to the previous page. Init reads the car id and its daily and rush
 * flags from a CarViewModel. On first appearance the page model loads the car's availability and
 * block dates, then builds a blackout list that it pushes straight into the page's calendar.
 * Calendar events fill StartDate and EndDate, cutting the range short before the first blocked
 * day, then dim the calendar and enable the time fields. PopPageAsync joins dates and times, runs
 * a chain of checks and returns a SelectPeriodViewModel. Several methods cast CurrentPage to
 * SelectBookingDatePage to reach its controls, so the model relies on being shown on that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.SfCalendar.XForms;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.Bookings;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Bookings;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class SelectBookingDatePageModel : BasePageModel
    {
        /// <summary>
        /// GetNotAvailableDateAsync clears and refills this list in place, so this setter does not
        /// run and no change notification fires; instead the same list is handed to the calendar's
        /// BlackoutDates after each refill. The equality check compares list references, not
        /// contents.
        /// </summary>
        public List<DateTime> NotAvailableDate { 
            get => _notAvailableDate; 
            set
            {
                if (object.Equals(NotAvailableDate, value))
                {
                    return;
                }
                _notAvailableDate = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Set only when a dragged range is cut short before an unavailable date, so the calendar
        /// shows the shortened range.
        /// </summary>
        public SelectionRange SelectedRange
        {
            get => _selectedRange;
            set
            {
                if (object.Equals(_selectedRange, value))
                {
                    return;
                }
                _selectedRange = value;
                RaisePropertyChanged();
            }
        }
        public ICommand GoUnvailableTimeSlotPageCommand
        {
            get => _goUnvailableTimeSlotPageCommand;
            set
            {
                if (object.Equals(_goUnvailableTimeSlotPageCommand, value))
                {
                    return;
                }
                _goUnvailableTimeSlotPageCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand GoHostAllowedTimePageCommand
        {
            get => _goHostAllowedTimePageCommand;
            set
            {
                if (object.Equals(_goHostAllowedTimePageCommand, value))
                {
                    return;
                }
                _goHostAllowedTimePageCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand ClearDateCommand
        {
            get => _clearDateCommand;
            set
            {
                if (object.Equals(_clearDateCommand, value))
                {
                    return;
                }
                _clearDateCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand ChangeMonthCommand
        {
            get => _changeMonthCommand;
            set
            {
                if (object.Equals(_changeMonthCommand, value))
                {
                    return;
                }
                _changeMonthCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand CalendarCellTappedCommand
        {
            get => _calendarCellTappedCommand;
            set
            {
                if (object.Equals(_calendarCellTappedCommand, value))
                {
                    return;
                }
                _calendarCellTappedCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand CalendarDateChangedCommand
        {
            get => _calendarDateChangedCommand;
            set
            {
                if (object.Equals(_calendarDateChangedCommand, value))
                {
                    return;
                }
                _calendarDateChangedCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand GetNotAvailableDateCommand
        {
            get => _getNotAvailableDateCommand;
            set
            {
                if (object.Equals(_getNotAvailableDateCommand, value))
                {
                    return;
                }
                _getNotAvailableDateCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand PreviousMonthCommand
        {
            get => _previousMonthCommand;
            set
            {
                if (object.Equals(_previousMonthCommand, value))
                {
                    return;
                }
                _previousMonthCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand NextMonthCommand
        {
            get => _nextMonthCommand;
            set
            {
                if (object.Equals(_nextMonthCommand, value))
                {
                    return;
                }
                _nextMonthCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Both picker commands only move focus to the page's time picker controls.
        /// </summary>
        public ICommand PopPickupTimePicker
        {
            get => _popPickupTimePicker;
            set
            {
                if (object.Equals(_popPickupTimePicker, value))
                {
                    return;
                }
                _popPickupTimePicker = value;
                RaisePropertyChanged();
            }
        }
        public ICommand PopDropOffTimePicker
        {
            get => _popDropOffTimePicker;
            set
            {
                if (object.Equals(_popDropOffTimePicker, value))
                {
                    return;
                }
                _popDropOffTimePicker = value;
                RaisePropertyChanged();
            }
        }
        public ICommand PopPageCommand
        {
            get => _popPageCommand;
            set
            {
                if (object.Equals(_popPageCommand, value))
                {
                    return;
                }
                _popPageCommand = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The month the calendar shows. It starts at DateTime.Now and then follows the calendar's
        /// DisplayDate after Forward or Backward. It drives the month label and, in by-day mode,
        /// which month's dates are checked for blackout.
        /// </summary>
        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                if (object.Equals(_currentDate, value))
                {
                    return;
                }
                _currentDate = value;
                RaisePropertyChanged();
            }
        }
        public Xamarin.Forms.Color ClearButtonColor
        {
            get => _clearButtonColor; 
            set
            {
                if (_clearButtonColor == value)
                    return;

                _clearButtonColor = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Only its date part is used when building the result; the time of day comes from
        /// StartTime.
        /// </summary>
        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                if (object.Equals(_startDate, value))
                {
                    return;
                }
                _startDate = value;
                RaisePropertyChanged();
            }
        }
        public String DisplayStartDate
        {
            get => _displayStartDate;
            set
            {
                if (object.Equals(_displayStartDate, value))
                {
                    return;
                }
                _displayStartDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (object.Equals(_endDate, value))
                {
                    return;
                }
                _endDate = value;
                RaisePropertyChanged();
            }
        }
        public String DisplayEndDate
        {
            get => _displayEndDate;
            set
            {
                if (object.Equals(_displayEndDate, value))
                {
                    return;
                }
                _displayEndDate = value;
                RaisePropertyChanged();
            }
        }
        public String DisplayStartTime
        {
            get => _displayStartTime; 
            set
            {
                if (object.Equals(_displayStartTime, value))
                {
                    return;
                }
                _displayStartTime = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Time of day added to StartDate in PopPageAsync; clearing resets it to the current time
        /// of day rather than to midnight.
        /// </summary>
        public TimeSpan StartTime
        {
            get => _startTime;
            set
            {
                if (object.Equals(_startTime, value))
                {
                    return;
                }
                _startTime = value;
                RaisePropertyChanged();
            }
        }
        public String DisplayEndTime
        {
            get => _displayEndTime; 
            set
            {
                if (object.Equals(_displayEndTime, value))
                {
                    return;
                }
                _displayEndTime = value;
                RaisePropertyChanged();
            }
        }
        public TimeSpan EndTime
        {
            get => _endTime;
            set
            {
                if (object.Equals(_endTime, value))
                {
                    return;
                }
                _endTime = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Starts true, becomes false once both dates are chosen and returns to true when the dates
        /// are cleared.
        /// </summary>
        public bool IsDateAllSet
        {
            get =>  _isDateAllSet;
            set
            {
                if (_isDateAllSet == value)
                    return;

                _isDateAllSet = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Only CheckCanProceed sets this to true, and only when both time labels have text;
        /// clearing the dates and an overlap error set it back to false.
        /// </summary>
        public bool IsProceedEnabled
        {
            get => _isProceedEnabled;
            set
            {
                if (_isProceedEnabled == value)
                    return;

                _isProceedEnabled = value;
                RaisePropertyChanged();
            }
        }
        public String DisplaySelectedMonth
        {
            get => _displaySelectedMonth; 
            set
            {
                if (object.Equals(_displaySelectedMonth, value))
                {
                    return;
                }
                _displaySelectedMonth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each opacity takes 0.5 for a dimmed, not yet filled field and 1 once a value is shown.
        /// </summary>
        public double StartDateOpacity
        {
            get => _startDateOpacity; 
            set
            {
                if (_startDateOpacity == value)
                    return;

                _startDateOpacity = value;
                RaisePropertyChanged();
            }
        }

        public double EndDateOpacity
        {
            get => _endDateOpacity;
            set
            {
                if (_endDateOpacity == value)
                    return;

                _endDateOpacity = value;
                RaisePropertyChanged();
            }
        }

        public double StartTimeOpacity
        {
            get => _startTimeOpacity;
            set
            {
                if (_startTimeOpacity == value)
                    return;

                _startTimeOpacity = value;
                RaisePropertyChanged();
            }
        }

        public double EndTimeOpacity
        {
            get => _endTimeOpacity; 
            set
            {
                if (_endTimeOpacity == value)
                    return;

                _endTimeOpacity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 1 while dates are being picked, 0.5 after a full range is chosen.
        /// </summary>
        public double CalendarOpcacity
        {
            get => _calendarOpacity; 
            set
            {
                if (_calendarOpacity == value)
                    return;

                _calendarOpacity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Copied from the availability data in GetNotAvailableDateAsync and passed on unchanged in
        /// the result of PopPageAsync.
        /// </summary>
        public DateTime HostSetTimeFrom
        {
            get => _hostSetTimeFrom;
            set
            {
                if (object.Equals(_hostSetTimeFrom, value))
                {
                    return;
                }
                _hostSetTimeFrom = value;
                RaisePropertyChanged();
            }
        }
        public DateTime HostSetTimeTo
        {
            get => _hostSetTimeTo;
            set
            {
                if (object.Equals(_hostSetTimeTo, value))
                {
                    return;
                }
                _hostSetTimeTo = value;
                RaisePropertyChanged();
            }
        }

        public Xamarin.Forms.Color TodayDateBorderColor
        {
            get => _todayDateBorderColor; 
            set
            {
                if (_todayDateBorderColor == value)
                    return;

                _todayDateBorderColor = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Text value of the "RushBookingTime" setting; PopPageAsync reads it as a whole number of
        /// hours of notice.
        /// </summary>
        public String RushBookingHour 
        { 
            get => _rushBookingHour; 
            set
            {
                if (object.Equals(_rushBookingHour, value))
                {
                    return;
                }
                _rushBookingHour = value;
                RaisePropertyChanged();
            }
        }

        private readonly ICarOwnerService _carOwnerService;
        private readonly ISharedService _sharedService;
        private ICommand _goUnvailableTimeSlotPageCommand;
        private ICommand _goHostAllowedTimePageCommand;
        private ICommand _clearDateCommand;
        private ICommand _changeMonthCommand;
        private ICommand _calendarCellTappedCommand;
        private ICommand _calendarDateChangedCommand;
        private ICommand _getNotAvailableDateCommand;
        private ICommand _previousMonthCommand;
        private ICommand _nextMonthCommand;
        private ICommand _popPickupTimePicker;
        private ICommand _popDropOffTimePicker;
        private ICommand _popPageCommand;
        /// <summary>
        /// The service result replaces this list. It is reloaded on every appearance for as long as
        /// it stays empty.
        /// </summary>
        private List<DTO.Shared.SettingDTO> RushBookingSettings = new List<DTO.Shared.SettingDTO>();
        private List<DateTime> _notAvailableDate = new List<DateTime>();
        private SelectionRange _selectedRange = new SelectionRange();
        private DateTime _currentDate = DateTime.Now;
        private Xamarin.Forms.Color _clearButtonColor = Utils.GetSecondaryEntryBorderColor();
        private DateTime _startDate;
        private String _displayStartDate;
        private DateTime _endDate;
        private String _displayEndDate;
        private String _displayStartTime;
        private String _displayEndTime;
        private TimeSpan _startTime;
        private TimeSpan _endTime;
        private bool _isDateAllSet = true;
        private bool _isProceedEnabled;
        private double _startDateOpacity = 0.5;
        private double _endDateOpacity = 0.5;
        private double _startTimeOpacity = 0.5;
        private double _endTimeOpacity = 0.5;
        private double _calendarOpacity = 1;
        private String _displaySelectedMonth;
        private Xamarin.Forms.Color _todayDateBorderColor = Utils.GetPrimaryButtonColor();
        /// <summary>
        /// These three fields are set from Init; when initData is not a CarViewModel they keep 0
        /// and false.
        /// </summary>
        private int _carId;
        private bool _carRushHour;
        private bool _carDaily;
        /// <summary>
        /// Null until the first appearance loads it. GetNotAvailableDateAsync skips its work while
        /// this is null.
        /// </summary>
        private CarAvailabilityDateDTO _availableDates;
        /// <summary>
        /// Its BlockDateTimes are read only in the date-range branch of GetNotAvailableDateAsync.
        /// </summary>
        private CarAvailabilityDateDTO _availableBlockDates;
        private String _rushBookingHour;

        private DateTime _hostSetTimeFrom;
        private DateTime _hostSetTimeTo;

        /// <summary>
        /// Each command wraps one async method. The two calendar commands cast their parameter, so
        /// the view must pass Syncfusion's tapped and selection-changed event args as the command
        /// parameter.
        /// </summary>
        public SelectBookingDatePageModel(ICarOwnerService carOwnerService, ISharedService sharedService)
        {
            _carOwnerService = carOwnerService;
            _sharedService = sharedService;

            ClearDateCommand = new Command(async () => await ClearDateAsync());
            PreviousMonthCommand = new Command(async () => await PreviousMonthAsync());
            NextMonthCommand = new Command(async () => await NextMonthAsync());
            GetNotAvailableDateCommand = new Command(async () => await GetNotAvailableDateAsync());
            ChangeMonthCommand = new Command(async () => await ChangeMonthAsync());
            PopPickupTimePicker = new Command(async () => await PopPickupTimePickerAsync());
            PopDropOffTimePicker = new Command(async () => await PopDropOffTimePickerAsync());
            PopPageCommand = new Command(async () => await PopPageAsync());
            GoHostAllowedTimePageCommand = new Command(async () => await GoHostAllowedTimePageAsync());
            GoUnvailableTimeSlotPageCommand = new Command(async () => await GoUnvailableTimeSlotPageAsync());
            CalendarCellTappedCommand = new Command(async (obj) => await CalendarCellTappedAsync((CalendarTappedEventArgs)obj));
            CalendarDateChangedCommand = new Command(async (obj) => await CalendarDateChangedAsync((SelectionChangedEventArgs)obj));
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            var carDetail = initData as CarViewModel;

            if (carDetail != null)
            {
                _carId = carDetail.Id;
                _carDaily = carDetail.IsDaily;
                _carRushHour = carDetail.IsRushHourBooking;
            }
        }

        /// <summary>
        /// On first load both service calls must finish before GetNotAvailableDateAsync runs,
        /// because it reads both results. IsFirstLoad is cleared only after the blackout list is
        /// built, so later appearances keep the current selection.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                _availableDates = await _carOwnerService.GetCarAvailabilityDate(_carId);
                _availableBlockDates = await _carOwnerService.GetCarBlockDate(_carId);
                SetCalendarMonth();
                await GetNotAvailableDateAsync();
                IsFirstLoad = false;
            }

            if (RushBookingSettings.Count == 0)
                await GetRushBookingSetting();
        }

        /// <summary>
        /// When the "RushBookingTime" key is missing, RushBookingHour keeps its previous value;
        /// that is null at first, and the rush check in PopPageAsync then does not run.
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            RushBookingSettings.Clear();

            RushBookingSettings = await _sharedService.GetRushBookingSetting();

            var time = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime")?.Value;

            if (time != null)
                RushBookingHour = time;
        }

        private async Task GoUnvailableTimeSlotPageAsync()
        {
            // The IsPressEnabled guard stops a double tap from pushing the page twice. The flag is
            // restored once the awaited push completes.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<UnavailableTimeSlotPageModel>(_carId);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes the host's allowed time window to the next page. The recurring pair is used when
        /// availability is set by weekday, the one-off pair otherwise, and the chosen pair must
        /// have values.
        /// </summary>
        private async Task GoHostAllowedTimePageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            var viewModel = new AllowTimeViewModel();

            if (_availableDates.IsActiveByDay)
            {
                viewModel.DateTimeTo = _availableDates.AvailableReccuringTimeTo.Value;
                viewModel.DateTimeFrom = _availableDates.AvailableRecurringTimeFrom.Value;
            }
            else
            {
                viewModel.DateTimeTo = _availableDates.AvailableTimeTo.Value;
                viewModel.DateTimeFrom = _availableDates.AvailableTimeFrom.Value;
            }

            await CoreMethods.PushPageModel<HostAllowTimePageModel>(viewModel);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Puts the page back in its starting state: dates and times are blank and dimmed, the
        /// calendar is active again and Proceed is off. The calendar's selection is cleared
        /// directly on the control rather than through SelectedRange.
        /// </summary>
        private async Task ClearDateAsync()
        {
            StartDateOpacity = 0.5;
            EndDateOpacity = 0.5;
            DisplayStartDate = null;
            DisplayEndDate = null;

            StartTimeOpacity = 0.5;
            EndTimeOpacity = 0.5;
            DisplayStartTime = null;
            StartTime = DateTime.Now.TimeOfDay;
            DisplayEndTime = null;
            EndTime = DateTime.Now.TimeOfDay;

            ((SelectBookingDatePage)CurrentPage)._calendar.SelectedRange = null;
            CalendarOpcacity = 1;

            IsProceedEnabled = false;
            IsDateAllSet = true;

            TodayDateBorderColor = Utils.GetPrimaryButtonColor();
            ClearButtonColor = Utils.GetSecondaryEntryBorderColor();
        }

        /// <summary>
        /// Only ever turns Proceed on. Turning it off is left to ClearDateAsync and
        /// ShowCrashTimeError.
        /// </summary>
        public void CheckCanProceed()
        {
            if (!String.IsNullOrEmpty(DisplayStartTime) && !String.IsNullOrEmpty(DisplayEndTime))
            {
                IsProceedEnabled = true;
            }
        }

        private async Task PopDropOffTimePickerAsync()
        {
            ((SelectBookingDatePage)CurrentPage)._dropOffTimePicker.Focus();
        }

        private async Task PopPickupTimePickerAsync()
        {
            ((SelectBookingDatePage)CurrentPage)._pickupTimePicker.Focus();
        }

        /// <summary>
        /// Handles a calendar selection change. Any added date equal to a blackout day clears
        /// everything. A multi-date selection fills both ends at once, while single dates fill the
        /// start first and then the end.
        /// </summary>
        private async Task CalendarDateChangedAsync(SelectionChangedEventArgs obj)
        {
            if (obj.DateAdded == null)
                return;

            // Both bounds are the same midnight value, so a date matches only when it equals a
            // blackout day exactly; one match in the added dates discards the whole selection.
            if (obj.DateAdded.Count >= 1 && NotAvailableDate.Where(blockDate => obj.DateAdded.Any(date => date >= blockDate.Date && date <= blockDate.Date)).Any())
            {
                await ClearDateAsync();
                return;
            }

            if (obj.DateAdded.Count > 1)
            {
                if (obj.DateAdded.OrderBy(x => x).FirstOrDefault() != StartDate)
                {
                    DisplayStartDate = null;
                }
            }

            if (obj.DateAdded.Count > 1)
            {
                // The earliest and latest added dates become the candidate range.
                var startDate = obj.DateAdded.OrderBy(x => x).FirstOrDefault();
                var endDate = obj.DateAdded.OrderBy(x => x).LastOrDefault();

                StartDate = startDate;
                ShowStartDate(startDate);

                var cartDateRange = new List<DateTime>();

                // Builds every day from start to end by stepping one day at a time. Intersect uses
                // exact DateTime equality, so it matches only when the selected dates carry the
                // same midnight times as the blackout entries.
                for (var date = StartDate; date <= endDate; date = date.AddDays(1))
                {
                    cartDateRange.Add(date);
                }

                var unavailalleDatesInRange = NotAvailableDate.Intersect(cartDateRange).ToList();

                if (unavailalleDatesInRange != null && unavailalleDatesInRange.Count > 0)
                {
                    // Example: dates 5 to 8 with day 7 blacked out give an intersection of {7}, so
                    // EndDate becomes day 6 and the calendar range is reset to days 5 to 6.
                    var unavailableDate = unavailalleDatesInRange.Min(x => x);

                    this.EndDate = unavailableDate.Date.AddDays(-1);

                    var selectedRange = new SelectionRange();
                    selectedRange.StartDate = this.StartDate;
                    selectedRange.EndDate = this.EndDate;
                    this.SelectedRange = selectedRange;

                    ShowEndDate(this.EndDate);
                }
                else
                {
                    this.EndDate = endDate;
                    ShowEndDate(endDate);
                }

                CompletedSelectDate();
            }
            else
            {
                // A single date while no start is shown sets the start; the next single date sets
                // the end and completes the selection. The order of start and end is not checked
                // here, because PopPageAsync rejects a pickup that is not before the drop-off.
                if (String.IsNullOrEmpty(DisplayStartDate))
                {
                    StartDate = obj.DateAdded.FirstOrDefault();
                    ShowStartDate(StartDate);
                }
                else
                {
                    EndDate = obj.DateAdded.LastOrDefault();
                    ShowEndDate(EndDate);
                    CompletedSelectDate();
                }
            }

            // The Clear button is highlighted as soon as any date has been accepted.
            ClearButtonColor = Utils.GetPrimaryButtonColor();
        }

        /// <summary>
        /// When a start date is shown, tapping that same day again makes it the end as well, which
        /// gives a one-day range. Taps on other days are left to the selection-changed handler.
        /// </summary>
        private async Task CalendarCellTappedAsync(CalendarTappedEventArgs obj)
        {
            if (!String.IsNullOrEmpty(DisplayStartDate))
            {
                if (obj.DateTime.Date == StartDate.Date)
                {
                    EndDate = obj.DateTime;
                    ShowEndDate(EndDate);
                    CompletedSelectDate();
                    ClearButtonColor = Utils.GetPrimaryButtonColor();
                }
            }
        }

        /// <summary>
        /// Moves the user from the calendar to the time fields by dimming the calendar, making both
        /// time fields fully opaque and changing the border color of today's date.
        /// </summary>
        private void CompletedSelectDate()
        {
            CalendarOpcacity = 0.5;
            IsDateAllSet = false;
            StartTimeOpacity = 1;
            EndTimeOpacity = 1;
            TodayDateBorderColor = Utils.GetPrimaryBackgroundColor();
        }

        private void ShowStartDate(DateTime date){
            // Shows day and abbreviated month, formatted with the current culture.
            DisplayStartDate = date.ToString("dd MMM");  
            StartDateOpacity = 1;
        }

        private void ShowEndDate(DateTime date){
            DisplayEndDate = date.ToString("dd MMM");
            EndDateOpacity = 1;
        }

        /// <summary>
        /// Rebuilds the blackout list, using one of two modes. By weekday, it checks only the month
        /// in CurrentDate, which is why the month navigation calls this again. By date range, it
        /// scans 100 days from today.
        /// </summary>
        private async Task GetNotAvailableDateAsync(){
            if (_availableDates == null)
                return;

            var selectBookingDatePage = this.CurrentPage as SelectBookingDatePage;
            NotAvailableDate.Clear();

            if (_availableDates.IsActiveByDay){
                foreach(var date in Utils.AllDatesInMonth(CurrentDate.Year, CurrentDate.Month))
                {
                    // Example: if DayOfWeeks holds only Saturday and Sunday, every Monday to
                    // Friday of the month is added.
                    if (!_availableDates.DayOfWeeks.Contains(date.DayOfWeek))
                        NotAvailableDate.Add(date.Date);
                }

                HostSetTimeTo = _availableDates.AvailableReccuringTimeTo.Value; 
                HostSetTimeFrom = _availableDates.AvailableRecurringTimeFrom.Value;
            } else {
                // The days checked are today and the next 99 days, each at midnight. Days further
                // out are never added here.
                for (int i = 0; i < 100; i++){
                    DateTime dateToCheck = DateTime.Today.AddDays(i);

                    // Adds the day once for each block period whose span contains that midnight,
                    // so a day can appear more than once. Example: a block from the 10th at 14:00
                    // to the 12th at 10:00 covers the 11th and 12th but not the 10th.
                    NotAvailableDate.AddRange(_availableBlockDates.BlockDateTimes.Where(blockDate => blockDate.BlockStartDate <= dateToCheck && blockDate.BlockEndDate >= dateToCheck).Select(blockDate => dateToCheck));

                    // Days inside the host's available date range are kept. All others are added
                    // too, even if a block already added them.
                    if (dateToCheck >= _availableDates.AvailableDateFrom && dateToCheck <= _availableDates.AvailableDateTo)
                        continue;
                    
                    NotAvailableDate.Add(dateToCheck);
                }

                HostSetTimeTo = _availableDates.AvailableTimeTo.Value; 
                HostSetTimeFrom = _availableDates.AvailableTimeFrom.Value;
            }

            // The refilled list is handed to the calendar, so the blocked days show as
            // unselectable.
            selectBookingDatePage._calendar.BlackoutDates = this.NotAvailableDate;
        }

        /// <summary>
        /// Only refreshes the month label from CurrentDate; it neither reads the calendar's
        /// DisplayDate nor recomputes blackouts.
        /// </summary>
        private async Task ChangeMonthAsync(){
            SetCalendarMonth();
        }

        private void SetCalendarMonth(){
            // The label is the abbreviated month name followed by the four-digit year.
            var dateToDisplay = CurrentDate.ToString("MMM yyyy");
            this.DisplaySelectedMonth = dateToDisplay;
        }

        /// <summary>
        /// Stops once CurrentDate has the same month number as the calendar's MaxDate. CurrentDate
        /// must be updated from DisplayDate before the blackout list is rebuilt, since by-day mode
        /// reads it.
        /// </summary>
        private async Task NextMonthAsync(){
            var page = this.CurrentPage as SelectBookingDatePage;

            if (page._calendar.MaxDate.Month == CurrentDate.Month)
                return;

            page._calendar.Forward();
            this.CurrentDate = page._calendar.DisplayDate;
            SetCalendarMonth();
            await GetNotAvailableDateAsync();
        }

        private async Task PreviousMonthAsync()
        {
            var page = this.CurrentPage as SelectBookingDatePage;

            // Moving back stops at the month of the current date, compared by month number.
            if (CurrentDate.Month == DateTime.Now.Month)
                return;

            page._calendar.Backward();
            this.CurrentDate = page._calendar.DisplayDate;
            SetCalendarMonth();
            await GetNotAvailableDateAsync();
        }

        /// <summary>
        /// Builds the pickup and drop-off date-times and runs the checks in a fixed order: order of
        /// the two times, not in the past, at least one hour, no overlap, within the owner's hours,
        /// the daily minimum and the rush notice. Any failure re-enables presses and returns.
        /// </summary>
        private async Task PopPageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            var viewModel = new SelectPeriodViewModel();

            // Example: StartDate on the 10th with StartTime 09:30 gives a pickup of 09:30 on the
            // 10th, marked Local.
            viewModel.PickupDate = this.StartDate.Date;
            viewModel.PickupDate = viewModel.PickupDate.Add(this.StartTime);
            viewModel.PickupDate = DateTime.SpecifyKind(viewModel.PickupDate, DateTimeKind.Local);
            viewModel.DropOffDate = this.EndDate.Date;
            viewModel.DropOffDate = viewModel.DropOffDate.Add(this.EndTime);
            viewModel.DropOffDate = DateTime.SpecifyKind(viewModel.DropOffDate, DateTimeKind.Local);

            viewModel.HostAvailableTimeFrom = HostSetTimeFrom;
            viewModel.HostAvailableTimeTo = HostSetTimeTo;

            if (viewModel.PickupDate >= viewModel.DropOffDate)
            {
                Utils.ShowAlert("Alert", "End time must greater than Start time");
                IsPressEnabled = true;
                return;
            }

            // PickupDate is marked Local, so it is converted to UTC before comparing it with
            // UtcNow, since DateTime comparison ignores Kind and compares raw ticks.
            if (DateTime.UtcNow >= viewModel.PickupDate.ToUniversalTime())
            {
                Utils.ShowAlert("Alert", "Invalid start time, cannot select a past time");
                IsPressEnabled = true;
                return;
            }

            // Example: pickup at 09:30 and drop-off at 10:15 is 45 minutes, so it is rejected.
            if (viewModel.DropOffDate.Subtract(viewModel.PickupDate).TotalMinutes < 60)
            {
                Utils.ShowAlert("Alert", "Minimum 1 hour booking time");
                IsPressEnabled = true;
                return;
            }

            // Both availability checks show their own popup and reset the time fields before
            // returning false.
            if (!CheckIsSelectedTimeCrash(viewModel.PickupDate, viewModel.DropOffDate))
            {
                IsPressEnabled = true;
                return;
            }

            if (!CheckIsSelectedTimeEnabledByOwner(viewModel.PickupDate, viewModel.DropOffDate))
            {
                IsPressEnabled = true;
                return;
            }

            var difference = viewModel.DropOffDate.ToUniversalTime() - viewModel.PickupDate.ToUniversalTime();
            // 720 minutes is 12 hours. For a daily car, a pickup at 09:00 and drop-off at 20:00 is
            // 660 minutes and fails.
            var timeToCheck = TimeSpan.FromMinutes(720);

            if (difference.TotalMinutes < timeToCheck.TotalMinutes && _carDaily)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.DailyBookingFail, "OK", false);

                IsPressEnabled = true;
                return;
            }

            // The value must parse as a double and again as an int; text such as "2.5" passes the
            // first parse but fails the second, so the notice check is skipped.
            if (Double.TryParse(RushBookingHour, out var x))
            {
                var time = viewModel.PickupDate.ToUniversalTime() - DateTime.Now.ToUniversalTime();

                if (int.TryParse(RushBookingHour, out int hour))
                {
                    // Example: a value of 3 means 180 minutes. Now at 10:00 with pickup at 12:00
                    // is 120 minutes of notice, so a car that is neither rush nor daily is
                    // refused, and the message suggests starting at 13:00.
                    var timeDiff = TimeSpan.FromMinutes(hour * 60);

                    if (time.TotalMinutes < timeDiff.TotalMinutes && !_carRushHour && !_carDaily)
                    {
                        var format = DateTime.Now.AddMinutes(timeDiff.TotalMinutes);
                        var content = format.ToString("dd/MM/yyyy HH:mm:ss");
                        var str = $"Oh oh! Host is not prepared for RUSH booking.\r\n\r\nIf you insist, start your rental at {content} onwards.\r\n\r\nOr please proceed to book other cars with RUSH tagging.\r\n";

                        await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, str, "OK", false);


                        IsPressEnabled = true;
                        return;
                    }
                }
            }

            // Returns the built period to the page model that pushed this one.
            await CoreMethods.PopPageModel(viewModel);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Declared async void, so CheckIsSelectedTimeCrash returns false at once without waiting
        /// for the popup. It clears both times and turns Proceed off.
        /// </summary>
        private async void ShowCrashTimeError()
        {
            StartTimeOpacity = 0.5;
            EndTimeOpacity = 0.5;
            DisplayStartTime = null;
            StartTime = DateTime.Now.TimeOfDay;
            DisplayEndTime = null;
            EndTime = DateTime.Now.TimeOfDay;

            IsProceedEnabled = false;

            await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.SelectedTimeNotAvailableTitle, AppResources.SelectedTimeNotAvailableDesc, AppResources.GotIt, false);
        }

        /// <summary>
        /// Returns false and shows an error when the period touches any future booking. The four
        /// tests together catch any overlap, including shared endpoints. Example: a booking from
        /// 10:00 to 12:00 rejects a request from 12:00 to 14:00, because 12:00 falls within both
        /// periods.
        /// </summary>
        private bool CheckIsSelectedTimeCrash(DateTime startTime, DateTime endTime)
        {
            var periodDTOs = _availableDates.FutureBookings.FirstOrDefault(x =>
                (x.StartTime >= startTime && x.StartTime <= endTime) ||
                (x.EndTime >= startTime && x.EndTime <= endTime) ||
                (startTime >= x.StartTime && startTime <= x.EndTime) ||
                (endTime >= x.StartTime && endTime <= x.EndTime));

            if (periodDTOs != null)
            {
                ShowCrashTimeError();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like ShowCrashTimeError, clearing the times without waiting for the popup, but it
        /// leaves IsProceedEnabled as it is.
        /// </summary>
        private async void ShowNotAvailableTimeError()
        {
            StartTimeOpacity = 0.5;
            EndTimeOpacity = 0.5;
            DisplayStartTime = null;
            StartTime = DateTime.Now.TimeOfDay;
            DisplayEndTime = null;
            EndTime = DateTime.Now.TimeOfDay;

            await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.SelectedTimeNotAvailableTitle, AppResources.NotAvailableTime, AppResources.GotIt, false);
        }

        /// <summary>
        /// Compares only times of day against the host's window, using the recurring or the one-off
        /// pair as in GetNotAvailableDateAsync. Example: with a window from 08:00 to 20:00, a
        /// pickup at 07:30 fails, while a stay from 09:00 on day 1 to 19:00 on day 3 passes,
        /// because the dates are ignored.
        /// </summary>
        private bool CheckIsSelectedTimeEnabledByOwner(DateTime startTime, DateTime endTime)
        {
            var timeFromAsTimeSpan = startTime.TimeOfDay;
            var endTimeAsTimeSpan = endTime.TimeOfDay;

            if (_availableDates.IsActiveByDay)
            {
                var _availableTimeFrom = _availableDates.AvailableRecurringTimeFrom.Value.TimeOfDay;
                var _AvailableTimeTo = _availableDates.AvailableReccuringTimeTo.Value.TimeOfDay;

                if (timeFromAsTimeSpan < _availableTimeFrom || endTimeAsTimeSpan > _AvailableTimeTo)
                {
                    ShowNotAvailableTimeError();
                    return false;
                }
            }
            else
            {
                var _availableTimeFrom = _availableDates.AvailableTimeFrom.Value.TimeOfDay;
                var _AvailableTimeTo = _availableDates.AvailableTimeTo.Value.TimeOfDay;

                if (timeFromAsTimeSpan < _availableTimeFrom || endTimeAsTimeSpan > _AvailableTimeTo)
                {
                    ShowNotAvailableTimeError();
                    return false;
                }
            }

            return true;
        }
    }
}
