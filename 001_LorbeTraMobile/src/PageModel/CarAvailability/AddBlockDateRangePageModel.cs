/*
 * Lets a car owner pick a range of days on a calendar and save it as a blocked, unavailable period
 * for one car. Init receives the car id. On the first appearance the page sets the month label,
 * loads the existing blocked days for the next 100 days as calendar blackout dates, and loads the
 * owner's default address. Calendar events then fill StartDate and EndDate, cutting a range short
 * at the first blocked day inside it, and CompletedSelectDate moves the screen into its "range
 * chosen" state. UpdateAvailableTimeAsync sends the range from midnight of the first day to 23:59
 * of the last day, and closes the page with true on success. Several methods cast CurrentPage to
 * AddBlockDateRangePage and use its calendar and time pickers directly, so this model only works
 * with that page.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.CarAvailability;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Syncfusion.SfCalendar.XForms;
using SelectionChangedEventArgs = Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
	/// <summary>
	/// Keeps the screen state as bindable properties, each raising a change only when its value
	/// really changes. The commands built in the constructor mutate these properties from calendar,
	/// button and picker events.
	/// </summary>
	public class AddBlockDateRangePageModel : BasePageModel
	{
        #region services

        /// <summary>
        /// Supplies the car's existing block ranges and the owner's saved locations, and saves the
        /// new block.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;
        /// <summary>
        /// Read only for the id of the owner's default address.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        #endregion

        #region properties

        /// <summary>
        /// Holds the days, from today onward, that already fall inside a block range for this car.
        /// GetNotAvailableDateAsync refills this same list in place with Clear and AddRange, so no
        /// change notification is raised for that refill. The list is then handed to the calendar
        /// as BlackoutDates. A day covered by two overlapping ranges is added twice.
        /// </summary>
        public List<DateTime> NotAvailableDate
        {
            get { return notAvailableDate; }
            set
            {
                if (Equals(this.NotAvailableDate, value))
                {
                    return;
                }

                notAvailableDate = value;
                RaisePropertyChanged(nameof(NotAvailableDate));
            }
        }

        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        // ReSharper disable once InconsistentNaming
        private List<DateTime> notAvailableDate = new List<DateTime>();

        /// <summary>
        /// Assigned only when a chosen range is cut short at a blocked day, and then holds the
        /// shortened start-to-end range.
        /// </summary>
        public SelectionRange SelectedRange
        {
            get { return selectedRange; }
            set
            {
                if (Equals(this.selectedRange, value))
                {
                    return;
                }

                selectedRange = value;
                RaisePropertyChanged(nameof(SelectedRange));
            }
        }

        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        // ReSharper disable once InconsistentNaming
        private SelectionRange selectedRange = new SelectionRange();



        #endregion

        #region commands

        /// <summary>
        /// Resets every date, time and opacity back to the state before any selection.
        /// </summary>
        public ICommand ClearDateCommand
        {
            get { return claerDateCommand; }
            set
            {
                if (Equals(this.claerDateCommand, value))
                {
                    return;
                }

                claerDateCommand = value;
                RaisePropertyChanged(nameof(ClearDateCommand));
            }
        }

        private ICommand claerDateCommand;

        public ICommand ChangeMonthCommand
        {
            get { return changeMonthCommand; }
            set
            {
                if (Equals(this.changeMonthCommand, value))
                {
                    return;
                }

                changeMonthCommand = value;
                RaisePropertyChanged(nameof(ChangeMonthCommand));
            }
        }

        private ICommand changeMonthCommand;

        /// <summary>
        /// The command parameter must be a CalendarTappedEventArgs, because the constructor casts
        /// it directly.
        /// </summary>
        public ICommand CalendarCellTappedCommand
        {
            get { return calendarCellTappedCommand; }
            set
            {
                if (Equals(this.calendarCellTappedCommand, value))
                {
                    return;
                }

                calendarCellTappedCommand = value;
                RaisePropertyChanged(nameof(CalendarCellTappedCommand));
            }
        }

        private ICommand calendarCellTappedCommand;

        /// <summary>
        /// The command parameter must be a Syncfusion SelectionChangedEventArgs, because the
        /// constructor casts it directly.
        /// </summary>
        public ICommand CalendarDateChangedCommand
        {
            get { return calendarDateChangedCommand; }
            set
            {
                if (Equals(this.calendarDateChangedCommand, value))
                {
                    return;
                }

                calendarDateChangedCommand = value;
                RaisePropertyChanged(nameof(CalendarDateChangedCommand));
            }
        }

        private ICommand calendarDateChangedCommand;

        /// <summary>
        /// Reloads the blocked days and reapplies them to the calendar.
        /// </summary>
        public ICommand GetNotAvailableDateCommand
        {
            get { return getNotAvailableDateCommand; }
            set
            {
                if (Equals(this.getNotAvailableDateCommand, value))
                {
                    return;
                }

                getNotAvailableDateCommand = value;
                RaisePropertyChanged(nameof(GetNotAvailableDateCommand));
            }
        }

        private ICommand getNotAvailableDateCommand;

        /// <summary>
        /// Does nothing while the calendar already shows the current month.
        /// </summary>
        public ICommand PreviousMonthCommand
        {
            get { return previousMonthCommand; }
            set
            {
                if (Equals(this.previousMonthCommand, value))
                {
                    return;
                }

                previousMonthCommand = value;
                RaisePropertyChanged(nameof(PreviousMonthCommand));
            }
        }

        private ICommand previousMonthCommand;

        public ICommand NextMonthCommand
        {
            get { return nextMonthCommand; }
            set
            {
                if (Equals(this.nextMonthCommand, value))
                {
                    return;
                }

                nextMonthCommand = value;
                RaisePropertyChanged(nameof(NextMonthCommand));
            }
        }

        private ICommand nextMonthCommand;

        /// <summary>
        /// Opens the page's pickup time picker by giving it focus; PopDropOffTimePicker does the
        /// same for the drop-off picker.
        /// </summary>
        public ICommand PopPickupTimePicker
        {
            get { return popPickupTimePicker; }
            set
            {
                if (Equals(this.popPickupTimePicker, value))
                {
                    return;
                }

                popPickupTimePicker = value;
                RaisePropertyChanged(nameof(PopPickupTimePicker));
            }
        }

        private ICommand popPickupTimePicker;

        public ICommand PopDropOffTimePicker
        {
            get { return popDropOffTimePicker; }
            set
            {
                if (Equals(this.popDropOffTimePicker, value))
                {
                    return;
                }

                popDropOffTimePicker = value;
                RaisePropertyChanged(nameof(PopDropOffTimePicker));
            }
        }

        private ICommand popDropOffTimePicker;

        /// <summary>
        /// Saves the chosen range as a block and closes the page on success.
        /// </summary>
        public ICommand UpdateAvailableTimeCommand
        {
            get { return updateAvailableTimeCommand; }
            set
            {
                if (Equals(this.updateAvailableTimeCommand, value))
                {
                    return;
                }

                updateAvailableTimeCommand = value;
                RaisePropertyChanged(nameof(UpdateAvailableTimeCommand));
            }
        }

        private ICommand updateAvailableTimeCommand;

        /// <summary>
        /// CheckActiveCommand and CheckRecurrenceCommand flip flags that are kept mutually
        /// exclusive.
        /// </summary>
        public ICommand CheckActiveCommand
        {
            get { return checkActiveCommand; }
            set
            {
                if (Equals(this.checkActiveCommand, value))
                {
                    return;
                }

                checkActiveCommand = value;
                RaisePropertyChanged(nameof(CheckActiveCommand));
            }
        }

        private ICommand checkActiveCommand;

        public ICommand CheckRecurrenceCommand
        {
            get { return checkRecurrenceCommand; }
            set
            {
                if (Equals(this.checkRecurrenceCommand, value))
                {
                    return;
                }

                checkRecurrenceCommand = value;
                RaisePropertyChanged(nameof(CheckRecurrenceCommand));
            }
        }

        private ICommand checkRecurrenceCommand;

        /// <summary>
        /// Pushes the address list. The chosen address comes back through ReverseInit.
        /// </summary>
        public ICommand OpenAddressCommand
        {
            get { return openAddressCommand; }
            set
            {
                if (Equals(this.openAddressCommand, value))
                {
                    return;
                }

                openAddressCommand = value;
                RaisePropertyChanged(nameof(OpenAddressCommand));
            }
        }

        private ICommand openAddressCommand;

        public ICommand GetDefaultAddressCommand
        {
            get { return getDefaultAddressCommand; }
            set
            {
                if (Equals(this.getDefaultAddressCommand, value))
                {
                    return;
                }

                getDefaultAddressCommand = value;
                RaisePropertyChanged(nameof(GetDefaultAddressCommand));
            }
        }

        private ICommand getDefaultAddressCommand;

        #endregion

        #region Display Properties

        /// <summary>
        /// Starts at the current time and is later read back from the calendar's DisplayDate after
        /// each Forward or Backward. Only its year and month matter, for the label and for the
        /// backward limit.
        /// </summary>
        public DateTime CurrentDate
        {
            get { return currentDate; }
            set
            {
                if (Equals(this.currentDate, value))
                {
                    return;
                }

                currentDate = value;
                RaisePropertyChanged(nameof(CurrentDate));
            }
        }

        private DateTime currentDate = DateTime.Now;

        /// <summary>
        /// Uses the secondary border colour while nothing is picked and the owner primary
        /// background colour once any date has been chosen.
        /// </summary>
        public Color ClearButtonColor
        {
            get { return clearButtonColor; }
            set
            {
                if (clearButtonColor == value)
                {
                    return;
                }

                clearButtonColor = value;
                RaisePropertyChanged(nameof(ClearButtonColor));
            }
        }

        // ReSharper disable once InconsistentNaming
        private Color clearButtonColor = Utils.GetSecondaryEntryBorderColor();

        /// <summary>
        /// Formatted as "dd MMM", for example "05" followed by the culture's short month name. A
        /// null or empty value means no start day has been picked yet, and both calendar handlers
        /// use that to decide whether the next day chosen is a start or an end.
        /// </summary>
        public string DisplayStartDate
        {
            get { return displayStartDate; }
            set
            {
                if (string.Equals(this.displayStartDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                displayStartDate = value;
                RaisePropertyChanged(nameof(DisplayStartDate));
            }
        }

        private string displayStartDate;

        /// <summary>
        /// Raw start day, as delivered by the calendar.
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                if (Equals(this.startDate, value))
                {
                    return;
                }

                startDate = value;
                RaisePropertyChanged(nameof(StartDate));
            }
        }

        private DateTime startDate;

        /// <summary>
        /// Formatted as "dd MMM", the same as the start text.
        /// </summary>
        public string DisplayEndDate
        {
            get { return displayEndDate; }
            set
            {
                if (string.Equals(this.displayEndDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                displayEndDate = value;
                RaisePropertyChanged(nameof(DisplayEndDate));
            }
        }

        private string displayEndDate;

        /// <summary>
        /// The last blocked day. It can be earlier than the day the user ended on when a blocked
        /// day lies inside the range.
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (Equals(this.endDate, value))
                {
                    return;
                }

                endDate = value;
                RaisePropertyChanged(nameof(EndDate));
            }
        }

        private DateTime endDate;

        /// <summary>
        /// CheckCanProceed needs both display time strings to be non-empty. ClearDateAsync sets
        /// both to null.
        /// </summary>
        public string DisplayStartTime
        {
            get { return displayStartTime; }
            set
            {
                if (string.Equals(this.displayStartTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                displayStartTime = value;
                RaisePropertyChanged(nameof(DisplayStartTime));
            }
        }

        private string displayStartTime;

        /// <summary>
        /// Reset to the current time of day on clear. The saved payload does not read StartTime or
        /// EndTime; it uses fixed 00:00 and 23:59 instead.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return startTime; }
            set
            {
                if (Equals(this.startTime, value))
                {
                    return;
                }

                startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        private TimeSpan startTime;

        public string DisplayEndTime
        {
            get { return displayEndTime; }
            set
            {
                if (string.Equals(this.displayEndTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                displayEndTime = value;
                RaisePropertyChanged(nameof(DisplayEndTime));
            }
        }

        private string displayEndTime;

        public TimeSpan EndTime
        {
            get { return endTime; }
            set
            {
                if (Equals(this.endTime, value))
                {
                    return;
                }

                endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        private TimeSpan endTime;

        /// <summary>
        /// True while dates are still being picked. CompletedSelectDate sets it to false and
        /// ClearDateAsync sets it back to true.
        /// </summary>
        public bool IsDateAllSet
        {
            get { return isDateAllSet; }
            set
            {
                if (isDateAllSet == value)
                {
                    return;
                }

                isDateAllSet = value;
                RaisePropertyChanged(nameof(IsDateAllSet));
            }
        }

        private bool isDateAllSet = true;

        /// <summary>
        /// Set to true by CompletedSelectDate and recomputed by CheckCanProceed from the two
        /// display times.
        /// </summary>
        public bool IsProceedEnabled
        {
            get { return isProceedEnabled; }
            set
            {
                if (isProceedEnabled == value)
                {
                    return;
                }

                isProceedEnabled = value;
                RaisePropertyChanged(nameof(IsProceedEnabled));
            }
        }

        private bool isProceedEnabled;

        /// <summary>
        /// Formatted as "MMM yyyy", a short month name followed by the four-digit year.
        /// </summary>
        public string DisplaySelectedMonth
        {
            get { return displaySelectedMonth; }
            set
            {
                if (string.Equals(this.displaySelectedMonth, value, StringComparison.Ordinal))
                {
                    return;
                }

                displaySelectedMonth = value;
                RaisePropertyChanged(nameof(DisplaySelectedMonth));
            }
        }

        private string displaySelectedMonth;

        /// <summary>
        /// Control DisplayStardate Opacity
        /// </summary>
        public double StartDateOpacity
        {
            // A value of 0.5 draws the start label dimmed for "not chosen", and 1 draws it at full
            // strength once ShowStartDate has run.
            get { return startDateOpacity; }
            set
            {
                if (startDateOpacity == value)
                {
                    return;
                }

                startDateOpacity = value;
                RaisePropertyChanged(nameof(StartDateOpacity));
            }
        }

        /// <summary>
        /// It is used for above
        /// </summary>
        private double startDateOpacity = 0.5;

        /// <summary>
        /// Control DisplayEnddate Opacity
        /// </summary>
        public double EndDateOpacity
        {
            // Raised to 1 by ShowEndDate and lowered back to 0.5 by ClearDateAsync.
            get { return endDateOpacity; }
            set
            {
                if (endDateOpacity == value)
                {
                    return;
                }

                endDateOpacity = value;
                RaisePropertyChanged(nameof(EndDateOpacity));
            }
        }

        /// <summary>
        /// It is used for above
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double endDateOpacity = 0.5;


        /// <summary>
        /// Raised to 1 together with EndTimeOpacity only when a whole range has been chosen.
        /// </summary>
        public double StartTimeOpacity
        {
            get { return startTimeOpacity; }
            set
            {
                if (startTimeOpacity == value)
                {
                    return;
                }

                startTimeOpacity = value;
                RaisePropertyChanged(nameof(StartTimeOpacity));
            }
        }

        private double startTimeOpacity = 0.5;

        public double EndTimeOpacity
        {
            get { return endTimeOpacity; }
            set
            {
                if (endTimeOpacity == value)
                {
                    return;
                }

                endTimeOpacity = value;
                RaisePropertyChanged(nameof(EndTimeOpacity));
            }
        }

        // ReSharper disable once InconsistentNaming
        private double endTimeOpacity = 0.5;

        /// <summary>
        /// Dimmed to 0.5 once a range is complete and restored to 1 on clear.
        /// </summary>
        public double CalendarOpcacity
        {
            get { return calendarOpcacity; }
            set
            {
                if (calendarOpcacity == value)
                {
                    return;
                }

                calendarOpcacity = value;
                RaisePropertyChanged(nameof(CalendarOpcacity));
            }
        }

        private double calendarOpcacity = 1;

        #endregion

        #region Car Rental Properties

        /// <summary>
        /// Check if all day is available
        /// </summary>
        public bool ActiveWholeDay
        {
            get { return activeWholeDay; }
            set
            {
                if (activeWholeDay == value)
                {
                    return;
                }

                activeWholeDay = value;
                RaisePropertyChanged(nameof(ActiveWholeDay));
            }
        }

        /// <summary>
        /// Turning this on clears IsRecurrence, and turning IsRecurrence on clears this. The saved
        /// payload always sends IsActiveByDay as false, whatever this flag holds.
        /// </summary>
        private bool activeWholeDay;
        public bool IsRecurrence
        {
            get { return isRecurrence; }
            set
            {
                if (isRecurrence == value)
                {
                    return;
                }

                isRecurrence = value;
                RaisePropertyChanged(nameof(IsRecurrence));
            }
        }

        private bool isRecurrence;
        public bool IsSelfDeliverEnabled
        {
            get { return isSelfDeliverEnabled; }
            set
            {
                if (isSelfDeliverEnabled == value)
                {
                    return;
                }

                isSelfDeliverEnabled = value;
                RaisePropertyChanged(nameof(IsSelfDeliverEnabled));
            }
        }

        private bool isSelfDeliverEnabled;

        /// <summary>
        /// Stays 0 unless Init receives an int. It is the car whose blocks are loaded and the car
        /// the new block is saved for.
        /// </summary>
        public int CarId
        {
            get { return carId; }
            set
            {
                if (carId == value)
                {
                    return;
                }

                carId = value;
                RaisePropertyChanged(nameof(CarId));
            }
        }

        private int carId;

        public string SelectedAddress
        {
            get { return selectedAddress; }
            set
            {
                if (string.Equals(this.selectedAddress, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedAddress = value;
                RaisePropertyChanged(nameof(SelectedAddress));
            }
        }

        /// <summary>
        /// Starts as the localized prompt text. It is replaced by the default address or by the
        /// address returned from the address list.
        /// </summary>
        private string selectedAddress = AppResources.SelectAnAddress;

        public int? AddressId
        {
            get { return addressId; }
            set
            {
                if (Equals(this.addressId, value))
                {
                    return;
                }

                addressId = value;
                RaisePropertyChanged(nameof(AddressId));
            }
        }

        /// <summary>
        /// Stays null until an address is found or chosen.
        /// </summary>
        private int? addressId;

        #endregion

        /// <summary>
        /// Each command wraps its async method in an async lambda. The two calendar commands cast
        /// their parameter, so a parameter of any other type throws an InvalidCastException.
        /// </summary>
        public AddBlockDateRangePageModel(ICarOwnerService carOwnerService, ISecurityTokenDataStore securityTokenDataStore)
        {
            _carOwnerService = carOwnerService;
            _securityTokenDataStore = securityTokenDataStore;

            ClearDateCommand = new Command(async () => await ClearDateAsync());
            PreviousMonthCommand = new Command(async () => await PreviousMonthAsync());
            NextMonthCommand = new Command(async () => await NextMonthAsync());
            GetNotAvailableDateCommand = new Command(async () => await GetNotAvailableDateAsync());
            ChangeMonthCommand = new Command(async () => await ChangeMonthAsync());
            PopPickupTimePicker = new Command(async () => await PopPickupTimePickerAsync());
            PopDropOffTimePicker = new Command(async () => await PopDropOffTimePickerAsync());
            UpdateAvailableTimeCommand = new Command(async () => await UpdateAvailableTimeAsync());
            OpenAddressCommand = new Command(async () => await OpenAddressAsync());
            GetDefaultAddressCommand = new Command(async () => await GetDefaultAddressAsync());
            CalendarDateChangedCommand = new Command(async obj => await CalendarDateChangedAsync((SelectionChangedEventArgs)obj));
            CalendarCellTappedCommand = new Command(async obj => await CalendarCellTappedAsync((CalendarTappedEventArgs)obj));
            CheckActiveCommand = new Command(() => CheckActive());
            CheckRecurrenceCommand = new Command(() => CheckRecurrence());
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Any initData that is not an int leaves CarId at 0, and the block lookup then runs
            // for car 0.
            if (initData is int addBlockDateId)
            {
                CarId = addBlockDateId;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The IsFirstLoad guard keeps a return from the address list from reloading the data
            // or resetting the month label.
            if (!IsFirstLoad)
            {
                return;
            }

            // Set before the loading popup so the month label is filled while the data loads.
            SetCalendarMonth();

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // Both loads are awaited, so the loading popup stays up until the blocked days and
            // default address have arrived.
            await GetNotAvailableDateAsync();
            await GetDefaultAddressAsync();

            await PopupUtils.HideLoadingPopupAsync();

            // Cleared only after both loads finish. If either load throws, the next appearance
            // runs the whole sequence again.
            IsFirstLoad = false;
        }

        private async Task GetDefaultAddressAsync()
        {
            // The store returns an address id, and 0 stands for "no default address", which leaves
            // the prompt text in place.
            var personalDetail = await _securityTokenDataStore.GetCarOwnerDefaultAddress();

            if (personalDetail == 0)
            {
                return;
            }

            // Fetches all of the owner's locations and keeps the one whose Id matches. If none
            // matches, the prompt stays and AddressId stays null.
            var address = (await _carOwnerService.GetCarOwnerLocation()).Where(x => x.Id == personalDetail).FirstOrDefault();

            if (address == null)
            {
                return;
            }

            SelectedAddress = address.Address;
            AddressId = address.Id;
        }

        private async Task OpenAddressAsync()
        {
            // IsPressEnabled stops a double tap from pushing the address list twice. It is
            // re-enabled once the push has completed.
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<AddressListPageModel>(true, false);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Turning recurrence on forces whole-day off. Turning it off leaves whole-day as it is.
        /// </summary>
        private void CheckRecurrence()
        {
            IsRecurrence = !IsRecurrence;

            if (IsRecurrence)
            {
                ActiveWholeDay = false;
            }

        }

        /// <summary>
        /// Turning whole-day on recomputes IsProceedEnabled before clearing recurrence. Turning it
        /// off leaves both untouched.
        /// </summary>
        private void CheckActive()
        {
            ActiveWholeDay = !ActiveWholeDay;

            if (ActiveWholeDay)
            {
                CheckCanProceed();
                IsRecurrence = false;
            }
        }

        private async Task ClearDateAsync()
        {
            // Every label goes back to 0.5 opacity and null text. The null DisplayStartDate makes
            // the next calendar pick count as a new start.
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
            ((AddBlockDateRangePage)CurrentPage)._calendar.SelectedRange = null;
            // Restores the full calendar and the "still picking" state that CompletedSelectDate
            // changed.
            CalendarOpcacity = 1;
            IsProceedEnabled = false;
            IsDateAllSet = true;
            ClearButtonColor = Utils.GetSecondaryEntryBorderColor();
        }

        public void CheckCanProceed()
        {
            // Both display times must be non-null and non-empty. If either is missing, proceed is
            // turned off even if CompletedSelectDate had turned it on.
            if (!string.IsNullOrEmpty(DisplayStartTime) && !string.IsNullOrEmpty(DisplayEndTime))
            {
                IsProceedEnabled = true;
            }
            else
            {
                IsProceedEnabled = false;
            }
        }

        private async Task PopDropOffTimePickerAsync()
        {
            ((AddBlockDateRangePage)CurrentPage)._dropOffTimePicker.Focus();
        }

        private async Task PopPickupTimePickerAsync()
        {
            ((AddBlockDateRangePage)CurrentPage)._pickupTimePicker.Focus();
        }


        private async Task CalendarDateChangedAsync(SelectionChangedEventArgs obj)
        {
            // DateAdded holds the days added by this selection change. A null value, such as a
            // change that only removes days, is ignored.
            IList<DateTime> newDates = obj.DateAdded;

            if (newDates == null)
            {
                return;
            }

            // When several days arrive and their earliest day differs from the stored StartDate,
            // the start text is cleared. ShowStartDate then rewrites it from the new earliest day
            // just below.
            if (newDates.Count > 1)
            {
                var startDate = newDates.OrderBy(x => x).FirstOrDefault();

                if (startDate != StartDate)
                {
                    DisplayStartDate = null;
                }
            }

            // A multi-day change is a complete range: its earliest day becomes the start and its
            // latest day the end.
            if (newDates.Count > 1)
            {
                var startDate = newDates.OrderBy(x => x).FirstOrDefault();
                var endDate = newDates.OrderBy(x => x).LastOrDefault();

                StartDate = startDate;

                ShowStartDate(startDate);

                //Just in case that ther are unavailable date in the middle
                var allSelectedDates = new List<DateTime>();

                // Lists every day from start to end inclusive, so that blocked days strictly
                // inside the range can be found.
                for (var date = StartDate; date <= endDate; date = date.AddDays(1))
                {
                    allSelectedDates.Add(date);
                }

                // Intersect matches exact DateTime values and returns each shared day once. A
                // selection of the 10th to the 15th with the 13th and 14th blocked gives {13th,
                // 14th}.
                var blackOutDateInRange = allSelectedDates.Intersect(NotAvailableDate).ToList();

                if (blackOutDateInRange != null && blackOutDateInRange.Count > 0)
                {
                    // Using the example above, the earliest blocked day is the 13th, so EndDate
                    // becomes the 12th and the range runs from the 10th to the 12th.
                    var firstNotAvailableDateDate = blackOutDateInRange.Min(x => x);

                    EndDate = firstNotAvailableDateDate.Date.AddDays(-1);

                    // Exposes the shortened range so the calendar selection can match the clipped
                    // EndDate.
                    var selectCompletedRange = new SelectionRange() { StartDate = StartDate, EndDate = EndDate };

                    SelectedRange = selectCompletedRange;

                    ShowEndDate(EndDate);
                }
                else
                {
                    EndDate = endDate;

                    ShowEndDate(endDate);
                }

                // Either path ends with a complete range, so the time fields open up and proceed
                // is enabled.
                CompletedSelectDate();
            }
            else
            {
                // A single-day change is the first pick when no start text exists yet, and it only
                // sets the start.
                if (string.IsNullOrEmpty(DisplayStartDate))
                {
                    StartDate = obj.DateAdded.FirstOrDefault();

                    ShowStartDate(StartDate);
                }
                else
                {
                    // With a start already shown, the single day becomes the end and the range is
                    // complete.
                    EndDate = obj.DateAdded.LastOrDefault();

                    ShowEndDate(EndDate);

                    CompletedSelectDate();
                }
            }
            // Any handled selection switches the clear button to its active colour.
            ClearButtonColor = Utils.GetOwnerPrimaryBackgroundColor();
        }

        private async Task CalendarCellTappedAsync(CalendarTappedEventArgs obj)
        {
            // Acts only after a start has been picked and only when the tapped cell is that same
            // start day, turning it into a one-day range. For example, with the start on the 7th,
            // tapping the 7th sets EndDate to the 7th.
            if (String.IsNullOrEmpty(DisplayStartDate))
            {
                return;
            }

            if (obj.DateTime.Date != StartDate.Date)
            {
                return;
            }

            // EndDate takes the tapped DateTime as delivered. The saved end time later uses only
            // its Date part.
            EndDate = obj.DateTime;

            ShowEndDate(EndDate);

            CompletedSelectDate();


            ClearButtonColor = Utils.GetOwnerPrimaryBackgroundColor();
        }

        private void CompletedSelectDate()
        {
            // Dims the calendar, brings the time labels to full strength, and enables proceed.
            // ClearDateAsync undoes all of this.
            CalendarOpcacity = 0.5;
            IsDateAllSet = false;
            StartTimeOpacity = 1;
            EndTimeOpacity = 1;
            IsProceedEnabled = true;
        }

        private void ShowStartDate(DateTime date)
        {
            // Also raises StartDateOpacity, so the label looks filled.
            DisplayStartDate = date.ToString("dd MMM");

            StartDateOpacity = 1;
        }

        private void ShowEndDate(DateTime date)
        {
            // Same "dd MMM" format and opacity step as ShowStartDate.
            DisplayEndDate = date.ToString("dd MMM");

            EndDateOpacity = 1;
        }

        private async Task GetNotAvailableDateAsync()
        {
            // The page cast happens before the await, so it uses whichever page was current when
            // the load started.
            var page = (AddBlockDateRangePage)CurrentPage;
            // Emptied first so that a reload does not stack onto the previous days.
            NotAvailableDate.Clear();

            // A null result returns before the calendar's BlackoutDates is reassigned, so the
            // calendar keeps whatever it had before.
            var date = await _carOwnerService.GetCarBlockDate(CarId);
            if (date == null)
            {
                return;
            }

            // Checks today plus 0 through 99 days, so blocked days 100 or more days ahead are
            // never greyed out.
            for (var day = 0; day < 100; day++)
            {
                var dateToCheck = DateTime.Today.AddDays(day);

                // Each day is compared at midnight. A range from today+2 to today+4 marks those
                // three days. A range whose start carries a time after midnight only counts from
                // the following day.
                var addBlockDateRange = date.BlockDateTimes.Where(blockDate =>
                    blockDate.BlockStartDate <= dateToCheck &&
                    blockDate.BlockEndDate >= dateToCheck);

                // Adds the day once for every range that covers it.
                NotAvailableDate.AddRange(addBlockDateRange.Select(blockDate => dateToCheck));
            }

            // Hands over the same list instance that NotAvailableDate holds.
            page._calendar.BlackoutDates = NotAvailableDate;
        }

        private async Task ChangeMonthAsync()
        {
            // Rebuilds the label only from CurrentDate, without reading the calendar's own display
            // date.
            SetCalendarMonth();
        }

        private void SetCalendarMonth()
        {
            // Only the month and year of CurrentDate reach the label.
            DisplaySelectedMonth = CurrentDate.ToString("MMM yyyy");
        }

        private async Task NextMonthAsync()
        {
            var page = (AddBlockDateRangePage)CurrentPage;

            // There is no forward limit. CurrentDate is read back from the calendar after it
            // moves, so the label follows the calendar.
            page._calendar.Forward();

            CurrentDate = page._calendar.DisplayDate;

            SetCalendarMonth();
        }

        private async Task PreviousMonthAsync()
        {
            var page = (AddBlockDateRangePage)CurrentPage;

            // Blocks stepping back past the month that contains today, comparing year and month
            // only.
            if (CurrentDate.Year == DateTime.Now.Year && CurrentDate.Month == DateTime.Now.Month)
            {
                return;
            }

            page._calendar.Backward();

            CurrentDate = page._calendar.DisplayDate;

            SetCalendarMonth();
        }

        private async Task UpdateAvailableTimeAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            // The payload covers from 00:00 on StartDate to 23:59 on EndDate. For example, the
            // 10th to the 12th is sent as 10th 00:00 through 12th 23:59.
            var payload = new UpdateCarRentalAvailabilityDTO()
            {
                BlockStartDate = StartDate,
                BlockEndDate = EndDate,
                BlockStartTime = StartDate.Date.AddHours(0).AddMinutes(0),
                BlockEndTime = EndDate.Date.AddHours(23).AddMinutes(59),
                CarId = CarId
            };

            // Disabled only after the payload is built, and restored at the end whether or not the
            // save succeeded.
            IsPressEnabled = false;

            // Always sent as false, regardless of ActiveWholeDay.
            payload.IsActiveByDay = false;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var success = await _carOwnerService.UpdateCarRentalBlockDate(payload);

            // On success the page pops and returns true to the previous page model. On failure the
            // page stays open with the selection intact.
            if (success)
            {
                await CoreMethods.PopPageModel((object)true);
            }

            // The popup is hidden after the page has popped, on both the success and the failure
            // path.
            await PopupUtils.HideLoadingPopupAsync();

            IsPressEnabled = true;
        }

        public override void ReverseInit(object returnedData) //This method will fire when Reverse page is closing
        {
            base.ReverseInit(returnedData);
            // Only an AddressViewModel returned from the address list is handled. Any other
            // returned data is ignored.
            if (returnedData is AddressViewModel addressViewModel)
            {
                if (addressViewModel != null)
                {
                    SelectedAddress = addressViewModel.FullAddress;
                    AddressId = addressViewModel.Id;
                    // Recomputes proceed from the two display times. Choosing an address therefore
                    // enables proceed only when both display times are non-empty.
                    CheckCanProceed();
                }
            }
        }
    }
}
