/*
 * Backs a page where the user picks a date range, two times and an address for the car identified
 * by CarId, then submits them through ICarOwnerService. Calendar events arrive as commands: the
 * first picked date becomes StartDate, and a second date or a multi-day range sets EndDate.
 * CompletedSelectDate then dims the calendar and brightens the time fields. Display strings and
 * opacity values mirror each step, ClearDateAsync returns them to their starting values, and
 * CheckCanProceed decides IsProceedEnabled. Several handlers reach into controls of
 * AddDateRangePage directly, so CurrentPage must be that page when they run.
 */
using LorbeTra.Mobile.Utilities;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.CarAvailability;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    /// <summary>
    /// Every public property below follows one pattern: the setter returns early when the new value
    /// equals the stored one, so PropertyChanged is raised only for a real change.
    /// </summary>
    public class AddDateRangePageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        /// <summary>
        /// Days a chosen range may not cross; CalendarDateChangedAsync cuts a selected range short
        /// at the earliest of these days that falls inside it.
        /// </summary>
        private List<DateTime> notAvailableDate = new List<DateTime>();

        /// <summary>
        /// Published to the view only when CalendarDateChangedAsync has to shorten a selection
        /// because of a blocked day.
        /// </summary>
        private SelectionRange selectedRange = new SelectionRange();

        private ICommand clearDateCommand;
        private ICommand changeMonthCommand;
        private ICommand calendarCellTappedCommand;
        private ICommand calendarDateChangedCommand;
        private ICommand getNotAvailableDateCommand;
        private ICommand previousMonthCommand;
        private ICommand nextMonthCommand;
        private ICommand popPickupTimePicker;
        private ICommand popDropOffTimePicker;
        private ICommand updateAvailableTimeCommand;
        private ICommand checkActiveCommand;
        private ICommand checkRecurrenceCommand;
        private ICommand openAddressCommand;
        private ICommand getDefaultAddressCommand;
        /// <summary>
        /// Each Display* string is the text shown for a field, and null or empty means that field
        /// is not chosen yet; CheckCanProceed and CalendarDateChangedAsync test these with
        /// IsNullOrEmpty. The DateTime and TimeSpan fields beside them hold the values that are
        /// submitted.
        /// </summary>
        private string displayStartDate;
        private DateTime startDate;
        private string displayEndDate;
        private DateTime endDate;
        private string displayStartTime;
        private TimeSpan startTime;
        private string displayEndTime;
        private TimeSpan endTime;
        private bool isProceedEnabled;
        private string displaySelectedMonth;
        private int carId;
        /// <summary>
        /// Starts as the localized placeholder text and changes only when a default address is
        /// found or one is returned from the address list.
        /// </summary>
        private string selectedAddress = AppResources.SelectAnAddress;
        /// <summary>
        /// Stays null until an address is known; CheckCanProceed requires it, and the save sends 0
        /// in its place.
        /// </summary>
        private int? addressId;

        public List<DateTime> NotAvailableDate
        {
            get => notAvailableDate;
            set
            {
                // List<T> does not override Equals, so this compares references: a different list
                // with the same days still raises PropertyChanged, while Clear or Add on the
                // current list raises nothing.
                if (Equals(NotAvailableDate, value))
                {
                    return;
                }

                notAvailableDate = value;
                RaisePropertyChanged();
            }
        }

        public SelectionRange SelectedRange
        {
            get => selectedRange;
            set
            {
                if (Equals(selectedRange, value))
                {
                    return;
                }

                selectedRange = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ClearDateCommand
        {
            get => clearDateCommand;
            set
            {
                if (Equals(clearDateCommand, value))
                {
                    return;
                }

                clearDateCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ChangeMonthCommand
        {
            get => changeMonthCommand;
            set
            {
                if (Equals(changeMonthCommand, value))
                {
                    return;
                }

                changeMonthCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand CalendarCellTappedCommand
        {
            get => calendarCellTappedCommand;
            set
            {
                if (Equals(calendarCellTappedCommand, value))
                {
                    return;
                }

                calendarCellTappedCommand = value;
                RaisePropertyChanged();
            }
        }


        public ICommand CalendarDateChangedCommand
        {
            get => calendarDateChangedCommand;
            set
            {
                if (Equals(calendarDateChangedCommand, value))
                {
                    return;
                }

                calendarDateChangedCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand GetNotAvailableDateCommand
        {
            get => getNotAvailableDateCommand;
            set
            {
                if (Equals(getNotAvailableDateCommand, value))
                {
                    return;
                }

                getNotAvailableDateCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand PreviousMonthCommand
        {
            get => previousMonthCommand;
            set
            {
                if (Equals(previousMonthCommand, value))
                {
                    return;
                }

                previousMonthCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand NextMonthCommand
        {
            get => nextMonthCommand;
            set
            {
                if (Equals(nextMonthCommand, value))
                {
                    return;
                }

                nextMonthCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand PopPickupTimePicker
        {
            get => popPickupTimePicker;
            set
            {
                if (Equals(popPickupTimePicker, value))
                {
                    return;
                }

                popPickupTimePicker = value;
                RaisePropertyChanged();
            }
        }
        public ICommand PopDropOffTimePicker
        {
            get => popDropOffTimePicker;
            set
            {
                if (Equals(popDropOffTimePicker, value))
                {
                    return;
                }

                popDropOffTimePicker = value;
                RaisePropertyChanged();
            }
        }

        public ICommand UpdateAvailableTimeCommand
        {
            get => updateAvailableTimeCommand;
            set
            {
                if (Equals(updateAvailableTimeCommand, value))
                {
                    return;
                }

                updateAvailableTimeCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand CheckActiveCommand
        {
            get => checkActiveCommand;
            set
            {
                if (Equals(checkActiveCommand, value))
                {
                    return;
                }

                checkActiveCommand = value;
                RaisePropertyChanged();
            }
        }
        public ICommand CheckRecurrenceCommand
        {
            get => checkRecurrenceCommand;
            set
            {
                if (Equals(checkRecurrenceCommand, value))
                {
                    return;
                }

                checkRecurrenceCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand OpenAddressCommand
        {
            get => openAddressCommand;
            set
            {
                if (Equals(openAddressCommand, value))
                {
                    return;
                }

                openAddressCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand GetDefaultAddressCommand
        {
            get => getDefaultAddressCommand;
            set
            {
                if (Equals(getDefaultAddressCommand, value))
                {
                    return;
                }

                getDefaultAddressCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Tracks the month shown by the calendar; it starts at the present moment and afterwards
        /// follows the control's DisplayDate after each Forward or Backward.
        /// </summary>
        private DateTime currentDate = DateTime.Now;

        public DateTime CurrentDate
        {
            get => currentDate;
            set
            {
                if (DateTime.Equals(currentDate, value))
                {
                    return;
                }

                currentDate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts in the secondary border color, switches to the owner primary color once any date
        /// is chosen, and is restored by ClearDateAsync.
        /// </summary>
        private Color clearButtonColor = Utils.GetSecondaryEntryBorderColor();
        public Color ClearButtonColor
        {
            get => clearButtonColor;
            set
            {
                if (clearButtonColor == value)
                {
                    return;
                }
                clearButtonColor = value;
                RaisePropertyChanged();
            }
        }
        public string DisplayStartDate
        {
            get => displayStartDate;
            set
            {
                if (string.Equals(displayStartDate, value))
                {
                    return;
                }
                displayStartDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime StartDate
        {
            get => startDate;
            set
            {
                if (DateTime.Equals(startDate, value))
                {
                    return;
                }
                startDate = value;
                RaisePropertyChanged();
            }
        }
        public string DisplayEndDate

        {
            get => displayEndDate;
            set
            {
                if (string.Equals(displayEndDate, value))
                {
                    return;
                }
                displayEndDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime EndDate
        {
            get => endDate;
            set
            {
                if (DateTime.Equals(endDate, value))
                {
                    return;
                }
                endDate = value;
                RaisePropertyChanged();
            }
        }
        public string DisplayStartTime
        {
            get => displayStartTime;
            set
            {
                if (string.Equals(displayStartTime, value))
                {
                    return;
                }
                displayStartTime = value;
                RaisePropertyChanged();
            }
        }
        public TimeSpan StartTime
        {
            get => startTime;
            set
            {
                if (TimeSpan.Equals(startTime, value))
                {
                    return;
                }
                startTime = value;
                RaisePropertyChanged();
            }
        }
        public string DisplayEndTime
        {
            get => displayEndTime;
            set
            {
                if (string.Equals(displayEndTime, value))
                {
                    return;
                }
                displayEndTime = value;
                RaisePropertyChanged();
            }
        }
        public TimeSpan EndTime
        {
            get => endTime;
            set
            {
                if (TimeSpan.Equals(endTime, value))
                {
                    return;
                }
                endTime = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// True while dates are still being picked; CompletedSelectDate sets it false once both
        /// ends of the range exist, and ClearDateAsync sets it back.
        /// </summary>
        private bool isDateAllSet = true;
        public bool IsDateAllSet
        {
            get => isDateAllSet;
            set
            {
                if (isDateAllSet == value)
                {
                    return;
                }
                isDateAllSet = value;
                RaisePropertyChanged();
            }
        }
        public bool IsProceedEnabled
        {
            get => isProceedEnabled;
            set
            {
                if(isProceedEnabled == value)
                {
                    return;
                }
                isProceedEnabled = value;
                RaisePropertyChanged();
            }
        }

        public string DisplaySelectedMonth
        {
            get => displaySelectedMonth;
            set
            {
                if (string.Equals(displaySelectedMonth, value))
                {
                    return;
                }

                displaySelectedMonth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Opacity 0.5 marks a field as not yet filled and 1 as filled or active; the time fields
        /// reach 1 only after the date range is complete.
        /// </summary>
        private double startDateOpacity = 0.5;
        public double StartDateOpacity
        {
            get => startDateOpacity;
            set
            {
                if(startDateOpacity == value)
                {
                    return;
                }
                startDateOpacity = value;
                RaisePropertyChanged();
            }
        }

        private double endDateOpacity = 0.5;
        public double EndDateOpacity
        {
            get => endDateOpacity;
            set
            {
                if (endDateOpacity == value)
                {
                    return;
                }
                endDateOpacity = value;
                RaisePropertyChanged();
            }
        }
        private double startTimeOpacity = 0.5;

        public double StartTimeOpacity
        {
            get => startTimeOpacity;
            set
            {
                if (startTimeOpacity == value)
                {
                    return;
                }
                startTimeOpacity = value;
                RaisePropertyChanged();
            }
        }
        private double endTimeOpacity = 0.5;
        public double EndTimeOpacity
        {
            get => endTimeOpacity;
            set
            {
                if (endTimeOpacity == value)
                {
                    return;
                }
                endTimeOpacity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Full opacity while dates are being picked, 0.5 once the range is complete.
        /// </summary>
        private double calendarOpcacity = 1;

        public double CalendarOpcacity
        {
            get => calendarOpcacity;
            set
            {
                if (calendarOpcacity == value)
                {
                    return;
                }
                calendarOpcacity = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CheckActive and CheckRecurrence keep ActiveWholeDay and IsRecurrence from both being on:
        /// switching either one on turns the other off.
        /// </summary>
        private bool activeWholeDay;

        public bool ActiveWholeDay
        {
            get => activeWholeDay;
            set
            {
                if (activeWholeDay == value)
                {
                    return;
                }
                activeWholeDay = value;
                RaisePropertyChanged();
            }
        }

        private bool isRecurrence;

        public bool IsRecurrence
        {
            get => isRecurrence;
            set
            {
                if (isRecurrence == value)
                {
                    return;
                }
                isRecurrence = value;
                RaisePropertyChanged();
            }
        }
        private bool isSelfDeliverEnabled;

        public bool IsSelfDeliverEnabled
        {
            get => isSelfDeliverEnabled;
            set
            {
                if (isSelfDeliverEnabled == value)
                {
                    return;
                }
                isSelfDeliverEnabled = value;
                RaisePropertyChanged();
            }
        }

        public int CarId
        {
            get => carId;
            set
            {
                if (carId == value)
                {
                    return;
                }
                carId = value;
                RaisePropertyChanged();
            }

        }
        public string SelectedAddress
        {
            get => selectedAddress;
            set
            {
                if (string.Equals(selectedAddress, value))
                {
                    return;
                }
                selectedAddress = value;
                RaisePropertyChanged();
            }
        }

        public int? AddressId
        {
            get => addressId;
            set
            {
                if (Equals(addressId, value))
                {
                    return;
                }
                addressId = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each command wraps one private handler. The two calendar commands cast their parameter
        /// to the Syncfusion event-args type, so the view must pass those args as the command
        /// parameter or the cast throws InvalidCastException.
        /// </summary>
        public AddDateRangePageModel(ICarOwnerService carOwnerService, ISecurityTokenDataStore securityTokenDataStore)
        {
            _carOwnerService = carOwnerService;
            _securityTokenDataStore = securityTokenDataStore;

            ClearDateCommand = new Command(async () => { await ClearDateAsync(); });

            PreviousMonthCommand = new Command(async () => { await PreviousMonthAsync(); });

            NextMonthCommand = new Command(async () => { await NextMonthAsync(); });

            GetNotAvailableDateCommand = new Command(async () => { await GetNotAvailableDateAsync(); });

            ChangeMonthCommand = new Command(async () => { await ChangeMonthAsync(); });

            PopPickupTimePicker = new Command(async () => { await PopPickupTimePickerAsync(); });

            PopDropOffTimePicker = new Command(async () => { await PopDropOffTimePickerAsync(); });

            UpdateAvailableTimeCommand = new Command(async () => { await UpdateAvailableTimeAsync(); });

            OpenAddressCommand = new Command(async () => { await OpenAddressAsync(); });

            GetDefaultAddressCommand = new Command(async () => { await GetDefaultAddressAsync(); });


            CalendarDateChangedCommand = new Command(async (object obj) =>
            {
                await CalendarDateChangedAsync((Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs)obj);
            });

            CalendarCellTappedCommand = new Command(async (object obj) =>
            {
                await CalendarCellTappedAsync((CalendarTappedEventArgs)obj);
            });

            CheckActiveCommand = new Command(() =>
            {
                CheckActive();
            });

            CheckRecurrenceCommand = new Command(() =>
            {
                CheckRecurrence();
            });
        }
        /// <summary>
        /// Only an int navigation parameter is taken as the car id; any other initData leaves CarId
        /// at 0, and that 0 is what the save sends.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is int carId)
            {
                CarId = carId;
            }
        }
        /// <summary>
        /// The one-time load runs only on the first appearance, so coming back from the address
        /// list does not reload dates or overwrite a picked address with the default. The loading
        /// popup wraps both awaits, and IsFirstLoad is cleared last.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                SetCalendarMonth();
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                await GetNotAvailableDateAsync();
                await GetDefaultAddressAsync();
                await PopupUtils.HideLoadingPopupAsync();
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Reads the stored default address id, then looks it up among the locations returned by
        /// the service. An id of 0, or an id not in that list, leaves the placeholder text and a
        /// null AddressId in place. This method does not call CheckCanProceed.
        /// </summary>
        private async Task GetDefaultAddressAsync()
        {

            var defaultAddress = await _securityTokenDataStore.GetCarOwnerDefaultAddress();

            if (defaultAddress == 0)
            {
                return;
            }

            // FirstOrDefault takes the first location with a matching Id, so any later duplicates
            // are ignored.
            LocationDTO location = (await _carOwnerService.GetCarOwnerLocation()).Where(x => x.Id == defaultAddress).FirstOrDefault();

            if (location == null)
            {
                return;
            }

            SelectedAddress = location.Address;
            AddressId = location.Id;
        }

        /// <summary>
        /// The IsPressEnabled guard stops a second tap from pushing the address list again while
        /// the first push is still awaited; the chosen address comes back through ReverseInit.
        /// </summary>
        private async Task OpenAddressAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<AddressListPageModel>(true, false);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Toggles recurrence without calling CheckCanProceed, so IsProceedEnabled keeps its old
        /// value until another step recomputes it.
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
        /// CheckCanProceed runs only when whole-day mode is switched on, and before IsRecurrence is
        /// cleared; with ActiveWholeDay true the result depends only on AddressId. Switching
        /// whole-day mode off leaves IsProceedEnabled as it was.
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

        /// <summary>
        /// Returns the date and time fields, the calendar look and the proceed state to their
        /// starting values. StartTime and EndTime are reset to the present time of day, not to
        /// zero. If CurrentPage is not an AddDateRangePage, the as cast yields null and the access
        /// to _calendar throws NullReferenceException.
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
            var currentPage = CurrentPage as AddDateRangePage;
            currentPage._calendar.SelectedRange = null;
            CalendarOpcacity = 1;
            IsProceedEnabled = false;
            IsDateAllSet = true;
            ClearButtonColor = Utils.GetSecondaryEntryBorderColor();
        }

        /// <summary>
        /// Proceeding needs an AddressId plus either whole-day mode, or recurrence with both time
        /// texts filled. Example: ActiveWholeDay true and AddressId 7 gives true; IsRecurrence true
        /// with DisplayEndTime null gives false, whatever the address.
        /// </summary>
        public void CheckCanProceed()
        {
            if (ActiveWholeDay || (IsRecurrence && !string.IsNullOrEmpty(DisplayStartTime) && !string.IsNullOrEmpty(DisplayEndTime)))
            {
                if (AddressId != null)
                {

                    IsProceedEnabled = true;
                    return;
                }
            }

            IsProceedEnabled = false;
        }

        /// <summary>
        /// Gives focus to the page's drop-off time picker; the method has no awaits, so the whole
        /// body runs synchronously.
        /// </summary>
        private async Task PopDropOffTimePickerAsync()
        {
            var currentPage = CurrentPage as AddDateRangePage;
            currentPage._dropOffTimePicker.Focus();
        }
        /// <summary>
        /// Gives focus to the page's pickup time picker, in the same way as the drop-off handler
        /// above.
        /// </summary>
        private async Task PopPickupTimePickerAsync()
        {
            var page = CurrentPage as AddDateRangePage;
            page._pickupTimePicker.Focus();
        }

        /// <summary>
        /// A DateAdded list with more than one day is treated as a whole range. A single day
        /// becomes the start when no start is shown yet, and the end otherwise. A null DateAdded is
        /// ignored, and the clear button color is left unchanged.
        /// </summary>
        private async Task CalendarDateChangedAsync(Syncfusion.SfCalendar.XForms.SelectionChangedEventArgs obj)
        {
            IList<DateTime> selectedDate = obj.DateAdded;

            if (selectedDate == null)
            {
                return;
            }

            if (selectedDate.Count > 1)
            {
                if (selectedDate.OrderBy(x => x).FirstOrDefault() != StartDate)
                {
                    DisplayStartDate = null;
                }
            }

            if (selectedDate.Count > 1)
            {
                // Sorting means the order in which the control lists the days does not matter: the
                // earliest day is the start and the latest is the end.
                DateTime StartDateForSelect = selectedDate.OrderBy(x => x).FirstOrDefault();

                DateTime EndDateForSelect = selectedDate.OrderBy(x => x).LastOrDefault();

                StartDate = StartDateForSelect;

                ShowStartDate(StartDateForSelect);

                List<DateTime> value = new List<DateTime>();

                // Lists every day from the start to the selected end, both included; the 10th to
                // the 15th gives six entries.
                for (DateTime i = StartDate; i <= EndDateForSelect; i = i.AddDays(1))
                {
                    value.Add(i);
                }

                // Intersect uses DateTime equality on full ticks, so a blocked day matches only if
                // its time part equals that of the generated days.
                List<DateTime> unavailableDate = value.Intersect(NotAvailableDate).ToList();

                if (unavailableDate != null && unavailableDate.Count > 0)
                {
                    // Example: a range from the 10th to the 15th with the 13th and 14th blocked
                    // gives a minimum of the 13th. EndDate becomes the 12th, and a range from the
                    // 10th to the 12th is published through SelectedRange.
                    var minDate = unavailableDate.Min(x => x);

                    EndDate = minDate.Date.AddDays(-1);

                    SelectedRange = new SelectionRange
                    {
                        StartDate = StartDate,
                        EndDate = EndDate,
                    };

                    ShowEndDate(EndDate);
                }
                else
                {
                    // No blocked day falls inside, so the range is kept as the user selected it.
                    EndDate = EndDateForSelect;
                    ShowEndDate(EndDateForSelect);
                }
                CompletedSelectDate();
            }
            else
            {
                // Single-day branch: the first pick only sets and shows StartDate, and a later
                // single pick sets EndDate and completes the range. This branch does not check the
                // blocked days.
                if (string.IsNullOrEmpty(DisplayStartDate))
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
            ClearButtonColor = Utils.GetOwnerPrimaryBackgroundColor();
        }

        /// <summary>
        /// Turns a tap on the day already chosen as start into a one-day range, with EndDate set to
        /// the tapped value. It returns early when no start is shown or when the tapped day differs
        /// from StartDate; comparing .Date ignores the time parts.
        /// </summary>
        private async Task CalendarCellTappedAsync(CalendarTappedEventArgs obj)
        {
            if (string.IsNullOrEmpty(DisplayStartDate))
            {
                return;
            }
            if (obj.DateTime.Date != StartDate.Date)
            {
                return;
            };

            EndDate = obj.DateTime;
            ShowEndDate(EndDate);

            CompletedSelectDate();

            ClearButtonColor = Utils.GetOwnerPrimaryBackgroundColor();
        }

        /// <summary>
        /// Marks the date step as done: the calendar is dimmed, IsDateAllSet turns false and both
        /// time fields become fully visible.
        /// </summary>
        private void CompletedSelectDate()
        {
            CalendarOpcacity = 0.5;
            IsDateAllSet = false;
            StartTimeOpacity = 1;
            EndTimeOpacity = 1;
        }

        /// <summary>
        /// "dd MMM" gives a two-digit day and the culture's abbreviated month name, such as "05
        /// Mar".
        /// </summary>
        private void ShowStartDate(DateTime date)
        {
            DisplayStartDate = date.ToString("dd MMM");
            StartDateOpacity = 1;
        }
        private void ShowEndDate(DateTime date)
        {
            DisplayEndDate = date.ToString("dd MMM");
            EndDateOpacity = 1;
        }

        private async Task GetNotAvailableDateAsync()
        {
            var page = (CurrentPage as AddDateRangePage);

            NotAvailableDate.Clear();

            if (NotAvailableDate.Count > 1)
            {
                page._calendar.BlackoutDates = NotAvailableDate;
            }
        }

        private async Task ChangeMonthAsync()
        {

            SetCalendarMonth();
        }

        /// <summary>
        /// "MMM yyyy" gives the abbreviated month name followed by the four-digit year of
        /// CurrentDate.
        /// </summary>
        private void SetCalendarMonth()
        {
            DisplaySelectedMonth = CurrentDate.ToString("MMM yyyy");
        }

        /// <summary>
        /// Moves the control first and then reads its DisplayDate, so CurrentDate and the label
        /// follow the month the control actually shows.
        /// </summary>
        private async Task NextMonthAsync()
        {
            SfCalendar calendar = (CurrentPage as AddDateRangePage)._calendar;
            calendar.Forward();
            CurrentDate = calendar.DisplayDate;
            SetCalendarMonth();
        }

        /// <summary>
        /// Going back is refused when CurrentDate has the same month number as the present moment;
        /// this check runs before the control moves.
        /// </summary>
        private async Task PreviousMonthAsync()
        {
            SfCalendar calendar = (CurrentPage as AddDateRangePage)._calendar;

            if (CurrentDate.Month == DateTime.Now.Month)
            {
                return;
            }

            calendar.Backward();
            CurrentDate = calendar.DisplayDate;
            SetCalendarMonth();
        }

        /// <summary>
        /// Builds the availability request from the page state. Each time is joined to its day: a
        /// StartDate on the 10th with a StartTime of 09:30 gives the 10th at 09:30. Outside
        /// whole-day mode, a start at or after the end shows an alert and returns before
        /// IsPressEnabled is cleared; for example, 14:00 to 09:00 on the same day fails.
        /// </summary>
        private async Task UpdateAvailableTimeAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            UpdateCarRentalAvailabilityDTO dto = new UpdateCarRentalAvailabilityDTO();

            dto.AvailableStartDate = StartDate;
            dto.AvailableEndDate = EndDate;
            dto.AvailableStartTime = StartDate.Date.Add(StartTime);
            dto.AvailableEndTime = EndDate.Date.Add(EndTime);
            // A missing address is sent as location 0.
            dto.LocationId = AddressId != null ? AddressId.Value : 0;
            dto.CarId = CarId;

            DateTime startDateTime = (DateTime)dto.AvailableStartTime;
            DateTime endDateTime = (DateTime)dto.AvailableEndTime;



            if (startDateTime >= endDateTime && !ActiveWholeDay)
            {
                Utils.ShowAlert("Error", "End time must greater than Start Time");
                return;
            }


            IsPressEnabled = false;


            // Whole-day mode replaces both times after the check, with 00:00 on the start day and
            // 23:59 on the end day, so the start-before-end check does not apply to it.
            if (ActiveWholeDay)
            {
                dto.AvailableStartTime = StartDate.Date.AddHours(0).AddMinutes(0);
                dto.AvailableEndTime = EndDate.Date.AddHours(23).AddMinutes(59);
            }

            dto.IsActiveByDay = false;

            dto.IsSelfDeliverEnabled = IsSelfDeliverEnabled;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var result = await _carOwnerService.UpdateCarRentalAvailability(dto);


            // Only a true result pops the page. On false the page stays, the popup is hidden and
            // the press flag is enabled again, so the user can retry.
            if (result)
            {
                await CoreMethods.PopPageModel(true, false, true);
            }

            await PopupUtils.HideLoadingPopupAsync();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Receives the address picked on the address list page, and ignores any other returned
        /// data. After storing it, CheckCanProceed runs again, because an address is one of its
        /// conditions.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            AddressViewModel viewModel = returnedData as AddressViewModel;
            if (viewModel != null && viewModel != null)
            {
                SelectedAddress = viewModel.FullAddress;
                AddressId = viewModel.Id;
                CheckCanProceed();
            }
        }
    }
}
