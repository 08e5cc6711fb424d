/*
 * Shows when one car is available for rent, either as recurring weekdays with a daily time window
 * or as a single date range, and lets the owner add a new setting. Init takes the car id, and each
 * time the view appears GetAvailableTimesCommand loads the availability from ICarOwnerService into
 * the single AvailableTime view model, setting ByWeekDay to the mode the server reports.
 * AddAvailabilityAsync then uses ByWeekDay and IsFirstTimeAdd from that load to decide whether the
 * owner must confirm resetting the current setting before AddDateRangePageModel or
 * AddWeekdayPageModel is pushed. The weekday option is refused while the car has any block dates.
 * TimeState follows the load as Loading, Empty or None, and the inherited IsPressEnabled flag
 * keeps the add handler from running twice at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.ObjectModel;


using Xamarin.Forms;
using Xamarin.Forms.Internals;

using FreshMvvm;

using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.DTO.CarModule;


namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    public class TimeListPageModel : BasePageModel
    {

        #region Services

        /// <summary>
        /// Injected through the constructor; used for both the availability setting and the
        /// block-date list.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        #endregion

        #region Properties

        #region Commands

        private ICommand _getAvailableTimesCommand;
        public ICommand GetAvailableTimesCommand
        {
            get { return _getAvailableTimesCommand; }
            set
            {
                if (object.Equals(_getAvailableTimesCommand, value))
                    return;

                _getAvailableTimesCommand = value;
                RaisePropertyChanged(nameof(GetAvailableTimesCommand));
            }
        }

        private ICommand _addAvailabilityCommand;
        public ICommand AddAvailabilityCommand
        {
            get { return _addAvailabilityCommand; }
            set
            {
                if (object.Equals(_addAvailabilityCommand, value))
                    return;

                _addAvailabilityCommand = value;
                RaisePropertyChanged(nameof(AddAvailabilityCommand));
            }
        }
        #endregion

        #region Vairables

        private ObservableCollection<CarAvailabilityViewModel> _availableTimes = new ObservableCollection<CarAvailabilityViewModel>();
        public ObservableCollection<CarAvailabilityViewModel> AvailableTimes
        {
            get { return _availableTimes; }
            set
            {
                if (object.Equals(AvailableTimes, value))
                    return;

                _availableTimes = value;
                RaisePropertyChanged(nameof(AvailableTimes));
            }
        }

        private CarAvailabilityViewModel _availableTime = new CarAvailabilityViewModel();
        /// <summary>
        /// Holds the one availability setting shown on the page; a reload writes into this
        /// instance's properties instead of assigning a new object, so this setter's notification
        /// is not raised by a reload.
        /// </summary>
        public CarAvailabilityViewModel AvailableTime
        {
            get { return _availableTime; }
            set
            {
                if (object.Equals(_availableTime, value))
                    return;

                _availableTime = value;
                RaisePropertyChanged(nameof(AvailableTime));
            }
        }
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        private bool _byWeekDay;
        /// <summary>
        /// Set from the server's mode on each load; AddAvailabilityAsync reads it together with
        /// IsFirstTimeAdd to decide when switching modes needs a confirmation.
        /// </summary>
        public bool ByWeekDay
        {
            get
            {
                return _byWeekDay;
            }
            set
            {
                if (_byWeekDay == value)
                    return;

                _byWeekDay = value;
                RaisePropertyChanged(nameof(ByWeekDay));
            }
        }

        private bool _isEnabledSelfDelivery;
        public bool IsEnabledSelfDelivery
        {
            get
            {
                return _isEnabledSelfDelivery;
            }
            set
            {
                if (_isEnabledSelfDelivery == value)
                    return;

                _isEnabledSelfDelivery = value;
                RaisePropertyChanged(nameof(IsEnabledSelfDelivery));
            }
        }

        private int _carId;
        public int CarId
        {
            get
            {
                return _carId;
            }
            set
            {
                if (_carId == value)
                    return;

                _carId = value;
                RaisePropertyChanged(nameof(CarId));
            }
        }

        private bool _isFirstTimeAdd;
        /// <summary>
        /// True when the last load found a date-range setting with a missing part; a weekday
        /// setting or a complete range sets it false, and a null response leaves it unchanged.
        /// </summary>
        public bool IsFirstTimeAdd
        {
            get
            {
                return _isFirstTimeAdd;
            }
            set
            {
                if (_isFirstTimeAdd == value)
                    return;

                _isFirstTimeAdd = value;
                RaisePropertyChanged(nameof(IsFirstTimeAdd));
            }
        }

        private State _timeState = State.Loading;
        public State TimeState
        {
            get
            {
                return _timeState;
            }
            set
            {
                if (_timeState == value)
                    return;

                _timeState = value;
                RaisePropertyChanged(nameof(TimeState));
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Each command wraps an async method in an async lambda, so Execute returns to the caller
        /// at the method's first await.
        /// </summary>
        public TimeListPageModel(ICarOwnerService carOwnerService) : base()
        {
            _carOwnerService = carOwnerService;
            AddAvailabilityCommand = new Command(async () => await AddAvailabilityAsync());
            GetAvailableTimesCommand = new Command(async () => await GetAvailableTimesAsync());
        }

        #endregion

        #region LifeCycle

        public override void Init(object initData)
        {
            base.Init(initData);

            // Only an int is taken as the car id; other navigation data leaves CarId at its
            // current value.
            if (initData is int data0)
                CarId = data0;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Reloading on every appearance means a setting saved on the pushed add page is shown
            // after navigating back.
            GetAvailableTimesCommand.Execute(null);
        }

        #endregion

        #region Functions

        private async Task AddAvailabilityAsync()
        {
            // Returns at once while an add is already running; every path below that continues
            // restores the flag.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // direct to page, data = CarId

            var ByDate = AppResources.ByDateRange;
            // These localized strings are both the options shown in the popup and the values the
            // selection is compared against, so the same text serves both uses.
            var ByWeekday = AppResources.ByDaysOfWeek;
            var Cancel = AppResources.Cancel;

            var itemList = new List<SelectionModel>() {
                new SelectionModel(){ Value = ByDate },
                new SelectionModel(){ Value = ByWeekday },
            };

            // Block dates are fetched before the popup so the weekday choice can be checked
            // against them.
            var availableDate = await _carOwnerService.GetCarBlockDate(CarId);

            // Returns the chosen option's text; null or empty means the popup was dismissed, and
            // then nothing is pushed and only the flag is restored.
            var selectedType = await PopupUtils.ShowSelectListPopupAsync(itemList, AppResources.SelectOne);

            if (!string.IsNullOrEmpty(selectedType))
            {
                if (selectedType == ByDate)
                {
                    // Switching from an existing weekday setting to a date range needs
                    // confirmation; on a first add, or when already in date-range mode, the page
                    // is pushed directly.
                    if (ByWeekDay && !IsFirstTimeAdd)
                    {
                        var isConfirmed = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.Alert, AppResources.ResetSelection, AppResources.Yes, AppResources.No, true);
                        if (isConfirmed)
                            await CoreMethods.PushPageModel<AddDateRangePageModel>(CarId, false, true);
                    }
                    else
                        await CoreMethods.PushPageModel<AddDateRangePageModel>(CarId, false, true);
                }
                else if (selectedType == ByWeekday)
                {
                    // Weekday availability may only be set while the car has no block dates; with
                    // any block date present an alert is shown instead.
                    if (availableDate.BlockDateTimes.Count == 0)
                    {
                        // This mirrors the date-range case: an existing date-range setting must be
                        // confirmed away before the weekday page opens.
                        if (!ByWeekDay && !IsFirstTimeAdd)
                        {
                            var isConfirmed = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.Alert, AppResources.ResetSelection, AppResources.Yes, AppResources.No, true);
                            if (isConfirmed)
                                await CoreMethods.PushPageModel<AddWeekdayPageModel>(CarId, false, true);
                        }
                        else
                            await CoreMethods.PushPageModel<AddWeekdayPageModel>(CarId, false, true);
                    }
                    else
                    {
                        Utils.ShowAlert("Error", "The Block Date is set, Week Day setup is not allowed.");
                        // The early return skips the reset at the end of the method, so the flag
                        // is restored here.
                        IsPressEnabled = true;
                        return;
                    }
                }
            }

            IsPressEnabled = true;
        }

        private async Task GetAvailableTimesAsync()
        {
            // Cleared before loading, and TimeState stays Loading while the service call is
            // pending.
            AvailableTimes.Clear();

            TimeState = State.Loading;

            var AvaliableTimeDate = await _carOwnerService.GetCarAvailabilityDate(CarId);

            // A null response shows the empty state and leaves ByWeekDay and IsFirstTimeAdd
            // untouched.
            if (AvaliableTimeDate == null)
            {
                TimeState = State.Empty;
                return;
            }

            if (AvaliableTimeDate.IsActiveByDay)
            {

                var _timeSelectedCars = new List<DayOfWeek>();
                ByWeekDay = true;
                foreach (var dayOfWeek in AvaliableTimeDate.DayOfWeeks)
                {
                    _timeSelectedCars.Add(dayOfWeek);
                }

                // Days are sorted by the enum's integer value, which puts Sunday first, so a
                // server order of Wednesday, Monday becomes Monday, Wednesday.
                _timeSelectedCars = _timeSelectedCars.OrderBy<DayOfWeek, int>(x => (int)x).ToList();

                this.AvailableTime.DayofWeeks = new List<DayOfWeek>(_timeSelectedCars);
                // GetValueOrDefault turns a missing recurring time into default(DateTime) instead
                // of throwing.
                this.AvailableTime.StartTime = AvaliableTimeDate.AvailableRecurringTimeFrom.GetValueOrDefault();
                this.AvailableTime.EndTime = AvaliableTimeDate.AvailableReccuringTimeTo.GetValueOrDefault();
                this.AvailableTime.Address = AvaliableTimeDate.Address;
                // The text starts empty, and each day appends a comma plus its short name, so
                // Monday and Wednesday build ",Mon,Wed".
                this.AvailableTime.DisplayDayofWeeks = "";
                foreach (var day in this.AvailableTime.DayofWeeks)
                {
                    var daystr = GetDayShortName(day.ToString());
                    this.AvailableTime.DisplayDayofWeeks = this.AvailableTime.DisplayDayofWeeks + "," + daystr;
                }
                IsFirstTimeAdd = false;
                // Remove(0, 1) drops the first character, the comma added before the first day,
                // turning ",Mon,Wed" into "Mon,Wed".
                this.AvailableTime.DisplayDayofWeeks = this.AvailableTime.DisplayDayofWeeks.Remove(0, 1);

            }
            else
            {
                ByWeekDay = false;

                // Date-range mode needs all four parts. If any part is missing, the setting is
                // treated as not yet made: the empty state is shown and IsFirstTimeAdd is set so
                // the next add needs no confirmation.
                if (!AvaliableTimeDate.AvailableDateFrom.HasValue || !AvaliableTimeDate.AvailableDateTo.HasValue ||
                    !AvaliableTimeDate.AvailableTimeFrom.HasValue || !AvaliableTimeDate.AvailableTimeTo.HasValue)
                {
                    TimeState = State.Empty;
                    IsFirstTimeAdd = true;
                    return;
                }

                IsFirstTimeAdd = false;
                var AvailableDateFrom = AvaliableTimeDate.AvailableDateFrom.Value;
                var AvailableDateTo = AvaliableTimeDate.AvailableDateTo.Value;
                var AvailableTimeFrom = AvaliableTimeDate.AvailableTimeFrom.Value;
                var AvailableTimeTo = AvaliableTimeDate.AvailableTimeTo.Value;

                // Each end is rebuilt from its date plus the hours and minutes of its time, so a
                // date at midnight with time 09:15 yields that date at 09:15; any time already on
                // the date is kept, and seconds are not copied.
                AvailableTime.StartTime = AvailableDateFrom.AddHours(AvailableTimeFrom.Hour).AddMinutes(AvailableTimeFrom.Minute);
                AvailableTime.EndTime = AvailableDateTo.AddHours(AvailableTimeTo.Hour).AddMinutes(AvailableTimeTo.Minute);
                AvailableTime.Address = AvaliableTimeDate.Address;

            }

            // Both modes reach this once AvailableTime is filled, switching the view from loading
            // to content.
            TimeState = State.None;

        }

        /// <summary>
        /// Maps an English day name from DayOfWeek.ToString() to its three-letter form, e.g. Friday
        /// to Fri; the match is case-sensitive, and any other text yields an empty string.
        /// </summary>
        private string GetDayShortName(string fullDay)
        {
            switch (fullDay.ToString())
            {
                case "Sunday": return "Sun";
                case "Monday": return "Mon";
                case "Tuesday": return "Tue";
                case "Wednesday": return "Wed";
                case "Thursday": return "Thu";
                case "Friday": return "Fri";
                case "Saturday": return "Sat";
                default:
                    return "";
            }

        }

        #endregion

    }
}
