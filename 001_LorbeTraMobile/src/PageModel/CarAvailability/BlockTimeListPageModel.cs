/*
 * Shows the blocked date-time ranges for one car and lets the owner add or delete them. Init takes
 * the car id from the navigation data, and every time the view appears GetAvailableTimesCommand
 * reloads the list from ICarOwnerService. Each returned entry becomes a CarAvailabilityViewModel
 * with its start and end dates and times combined into single moments. TimeState moves the view
 * between Loading, Empty and None, and IsFirstTimeAdd records whether the last load found no
 * entries. Adding pushes AddBlockDateRangePageModel with the car id, while removing asks for
 * confirmation, calls the service and reloads on success; the inherited IsPressEnabled flag keeps
 * these handlers from overlapping.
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
    public class BlockTimeListPageModel : BasePageModel
    {
        #region Services

        /// <summary>
        /// Injected through the constructor; supplies the block-date list and performs the removal
        /// of a single entry.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        #endregion

        #region Properties

        #region Commands

        private ICommand _getAvailableTimesCommand;
        /// <summary>
        /// Run by ViewIsAppearing and again after a successful removal to rebuild BlockDateTimes
        /// from the server.
        /// </summary>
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

        private ICommand _removeAvailabilityCommand;
        public ICommand RemoveAvailabilityCommand
        {
            get { return _removeAvailabilityCommand; }
            set
            {
                if (object.Equals(_removeAvailabilityCommand, value))
                    return;

                _removeAvailabilityCommand = value;
                RaisePropertyChanged(nameof(RemoveAvailabilityCommand));
            }
        }

        #endregion

        #region Vairables

        /// <summary>
        /// GetAvailableTimesAsync clears and refills this same instance rather than assigning a new
        /// one, so updates reach the view through collection notifications, not through this
        /// setter.
        /// </summary>
        private ObservableCollection<CarAvailabilityViewModel> _blockDateTimes = new ObservableCollection<CarAvailabilityViewModel>();
        public ObservableCollection<CarAvailabilityViewModel> BlockDateTimes
        {
            get { return _blockDateTimes; }
            set
            {
                if (object.Equals(BlockDateTimes, value))
                    return;

                _blockDateTimes = value;
                RaisePropertyChanged(nameof(BlockDateTimes));
            }
        }

        private CarAvailabilityViewModel _availableTime = new CarAvailabilityViewModel();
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
        /// True when the last load returned an empty list; AddAvailabilityAsync then skips the
        /// reset confirmation because there is nothing to reset.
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

        /// <summary>
        /// Starts as Loading so the view shows its loading state before the first fetch finishes;
        /// it becomes Empty for a null or empty result and None once entries are listed.
        /// </summary>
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

        private DateTime _startTime;
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime.Equals(value))
                    return;

                _startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        private DateTime _endTime;
        public DateTime EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (_endTime.Equals(value))
                    return;

                _endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Each command wraps an async method in an async lambda, so Execute starts the work and
        /// returns to the caller at the method's first await.
        /// </summary>
        public BlockTimeListPageModel(ICarOwnerService carOwnerService) : base()
        {
            _carOwnerService = carOwnerService;

            AddAvailabilityCommand = new Command(async () => await AddAvailabilityAsync());
            // The command parameter is the CarBlockDateId of the row to delete, typed as int.
            RemoveAvailabilityCommand = new Command<int>(async (carBlockDateId) => await RemoveAvailabilityAsync(carBlockDateId));
            GetAvailableTimesCommand = new Command(async () => await GetAvailableTimesAsync());
        }

        #endregion

        #region LifeCycle

        public override void Init(object initData)
        {
            base.Init(initData);

            // Only an int is taken as the car id; any other navigation data leaves CarId
            // unchanged, which is 0 on a new instance.
            if (initData is int data0)
                CarId = data0;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Reloading on every appearance means entries added on AddBlockDateRangePageModel show
            // up after navigating back to this page.
            GetAvailableTimesCommand.Execute(null);
        }

        #endregion

        #region Functions

        private async Task AddAvailabilityAsync()
        {
            // Returns at once while another add or remove is running; the flag is cleared here and
            // restored at the end of the method.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // direct to page, data = CarId

            var ByDate = AppResources.ByDateRange;
            var Cancel = AppResources.Cancel;

            var itemList = new List<SelectionModel>() {
                new SelectionModel(){ Value = ByDate },
            };

            // With weekday mode on and entries already present, adding a date range resets that
            // selection, so the owner must confirm first; declining simply stays on this page.
            if (ByWeekDay && !IsFirstTimeAdd)
            {
                var isConfirmed = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.Alert, AppResources.ResetSelection, AppResources.Yes, AppResources.No, true);
                if (isConfirmed)
                    await CoreMethods.PushPageModel<AddBlockDateRangePageModel>(CarId, false, true);
            }
            else
                await CoreMethods.PushPageModel<AddBlockDateRangePageModel>(CarId, false, true);


            // Reached both after the pushed page is awaited and after a declined confirmation, so
            // the buttons are enabled again on either path.
            IsPressEnabled = true;
        }

        private async Task RemoveAvailabilityAsync(int carBlockDateId)
        {
            // The flag is only checked here and not cleared until the owner confirms, so
            // cancelling the popup leaves the buttons enabled.
            if (!IsPressEnabled) return;

            var isConfirmed = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmDeleteBlockDate, AppResources.SureDeleteBlockDate, AppResources.Confirm, AppResources.No);
            if (!isConfirmed)
                return;

            // The request names the entry by both the car id and the block-date id.
            var dto = new DTO.CarOwner.UpdateCarRentalAvailabilityDTO()
            {
                CarId = this.CarId,
                CarBlockDateId = carBlockDateId,
            };

            IsPressEnabled = false;
            // The loading popup covers the service call; it is hidden and the flag restored
            // whether or not the deletion succeeded.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var isDeleted = await _carOwnerService.RemoveCarRentalBlockDate(dto);
            // On success the list is rebuilt from the server instead of removing the row locally.
            if (isDeleted)
                GetAvailableTimesCommand.Execute(null);

            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        private async Task GetAvailableTimesAsync()
        {
            // Clearing first removes the old rows while the fetch is pending, and Loading is shown
            // meanwhile.
            BlockDateTimes.Clear();
            TimeState = State.Loading;

            var AvaliableTimeDate = await _carOwnerService.GetCarBlockDate(CarId);

            // A null response shows the empty state but leaves IsFirstTimeAdd as it was, unlike
            // the empty-list case below, which also sets it to true.
            if (AvaliableTimeDate == null)
            {
                TimeState = State.Empty;
                return;
            }

            // Count() is the LINQ extension, so BlockDateTimes only needs to be enumerable here.
            if (AvaliableTimeDate.BlockDateTimes.Count() == 0)
            {
                TimeState = State.Empty;
                IsFirstTimeAdd = true;
                return;
            }

            IsFirstTimeAdd = false;
            foreach (var item in AvaliableTimeDate.BlockDateTimes)
            {
                var carAvaliableDate = new CarAvailabilityViewModel();

                var BlockStartDate = item.BlockStartDate;
                var BlockEndDate = item.BlockEndDate;
                // Dates and times arrive as separate fields; they are copied to the row as they
                // are and also combined below into StartTime and EndTime.
                var blockStartTime = item.BlockStartTime;
                var blockEndTime = item.BlockEndTime;

                carAvaliableDate.BlockStartDate = BlockStartDate;
                carAvaliableDate.BlockEndDate = BlockEndDate;
                carAvaliableDate.BlockStartTime = blockStartTime;
                carAvaliableDate.BlockEndTime = blockEndTime;
                carAvaliableDate.CarBlockDateId = item.CarBlockDateId;

                // The moment is rebuilt by adding the time's hours and minutes to the date: a date
                // at midnight with a time of 14:30 gives that date at 14:30. Any time already on
                // the date is kept and added to, and seconds on the time are dropped.
                carAvaliableDate.StartTime = BlockStartDate.AddHours(blockStartTime.Hour).AddMinutes(blockStartTime.Minute);
                carAvaliableDate.EndTime = BlockEndDate.AddHours(blockEndTime.Hour).AddMinutes(blockEndTime.Minute);

                BlockDateTimes.Add(carAvaliableDate);
            }

            // None marks that entries exist, moving the view from its loading state to the list.
            TimeState = State.None;

        }

        /// <summary>
        /// Maps an English day name, as DayOfWeek.ToString() yields it, to its three-letter form,
        /// e.g. Wednesday to Wed; the match is case-sensitive, and any other text gives an empty
        /// string.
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
