/*
 * Backs a page where a car owner picks weekdays, either the whole day or a time window, and a
 * pickup address, then saves them as the car's weekly rental availability. Init receives the car
 * id. The first ViewIsAppearing builds the seven day tiles and loads the stored default address.
 * Tapping a day, or bringing back an address from the pushed AddressListPageModel through
 * ReverseInit, recomputes IsProceedEnabled via CheckCanProceed. SaveAsync turns every selected day
 * into a DTO with UTC start and end times, sends one update through ICarOwnerService and pops the
 * page only when the service reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Page.CarAvailability;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    /// <summary>
    /// The commands below only forward to private methods. The inherited IsPressEnabled flag blocks
    /// re-entry while a save or navigation is still running.
    /// </summary>
    public class AddWeekdayPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        public ICommand GetWeekDayCommand { get; set; }
        public ICommand SelectWeekdayCommand { get; set; }
        public ICommand CheckActiveCommand { get; set; }
        public ICommand CheckRecurrenceCommand { get; set; }
        public ICommand PopStartTimePickerCommand { get; set; }
        public ICommand PopEndTimePickerCommand { get; set; }
        public ICommand OpenAddressCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand GetDefaultAddressCommand { get; set; }
        /// <summary>
        /// All seven days offered as tiles, rebuilt by GetWeekDay in Sunday-to-Saturday order;
        /// SelectedWeekDays holds references to these same instances.
        /// </summary>
        private ObservableCollection<DayOfWeekViewModel> displayWeekDays = new ObservableCollection<DayOfWeekViewModel>();
        public ObservableCollection<DayOfWeekViewModel> DisplayWeekDays
        {
            get { return displayWeekDays; }
            set
            {
                if (Equals(DisplayWeekDays, value))
                {
                    return;
                }
                displayWeekDays = value;
                RaisePropertyChanged(nameof(DisplayWeekDays));
            }
        }
        /// <summary>
        /// Days the user toggled on, in tap order, kept in step with each tile's IsSelected by
        /// SelectWeekday; SaveAsync builds one DTO per entry.
        /// </summary>
        private ObservableCollection<DayOfWeekViewModel> selectedWeekDays = new ObservableCollection<DayOfWeekViewModel>();
        public ObservableCollection<DayOfWeekViewModel> SelectedWeekDays
        {
            get { return selectedWeekDays; }
            set
            {
                if (Equals(SelectedWeekDays, value))
                {
                    return;
                }
                selectedWeekDays = value;
                RaisePropertyChanged(nameof(SelectedWeekDays));
            }
        }

        /// <summary>
        /// When true, SaveAsync ignores StartTime and EndTime and sends 00:00 to 23:59 local time;
        /// CheckActive and CheckRecurrence keep this and IsRecurrence from both being true.
        /// </summary>
        private bool activeWholeDay;

        public bool ActiveWholeDay
        {
            get { return activeWholeDay; }
            set
            {
                if (activeWholeDay == value)
                    return;
                activeWholeDay = value;
                RaisePropertyChanged(nameof(ActiveWholeDay));
            }
        }

        private bool isRecurrence;

        public bool IsRecurrence
        {
            get { return isRecurrence; }
            set
            {
                if (isRecurrence == value)
                    return;
                isRecurrence = value;
                RaisePropertyChanged(nameof(IsRecurrence));
            }
        }

        /// <summary>
        /// Text for the chosen start time; CheckCanProceed only tests it for being non-empty, while
        /// SaveAsync uses StartTime instead.
        /// </summary>
        private string displayStartTime;

        public string DisplayStartTime
        {
            get { return displayStartTime; }
            set
            {
                if (string.Equals(displayStartTime, value))
                    return;
                displayStartTime = value;
                RaisePropertyChanged(nameof(DisplayStartTime));
            }
        }

        /// <summary>
        /// Local time of day that SaveAsync adds to today's date; the default TimeSpan is midnight.
        /// </summary>
        private TimeSpan startTime;

        public TimeSpan StartTime
        {
            get { return startTime; }
            set
            {
                if (TimeSpan.Equals(startTime, value))
                    return;
                startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        private string displayEndTime;

        public string DisplayEndTime
        {
            get { return displayEndTime; }
            set
            {
                if (string.Equals(displayEndTime, value))
                    return;
                displayEndTime = value;
                RaisePropertyChanged(nameof(DisplayEndTime));
            }
        }

        private TimeSpan endTime;

        public TimeSpan EndTime
        {
            get { return endTime; }
            set
            {
                if (TimeSpan.Equals(endTime, value))
                    return;
                endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        /// <summary>
        /// Placeholder text until a default address or an address returned from the list replaces
        /// it.
        /// </summary>
        private string selectedAddress = AppResources.SelectAnAddress;

        public string SelectedAddress
        {
            get { return selectedAddress; }
            set
            {
                if (string.Equals(selectedAddress, value))
                    return;
                selectedAddress = value;
                RaisePropertyChanged(nameof(SelectedAddress));
            }
        }

        /// <summary>
        /// Id of the chosen location; null means none chosen yet, which keeps IsProceedEnabled
        /// false.
        /// </summary>
        private int? addressId;

        public int? AddressId
        {
            get { return addressId; }
            set
            {
                if (Equals(AddressId, value))
                    return;
                addressId = value;
                RaisePropertyChanged(nameof(AddressId));
            }
        }

        /// <summary>
        /// Car whose availability is saved, taken from the int passed to Init.
        /// </summary>
        private int carId;

        public int CarId
        {
            get { return carId; }
            set
            {
                if (carId == value)
                    return;
                carId = value;
                RaisePropertyChanged(nameof(CarId));
            }
        }

        /// <summary>
        /// Changed only by CheckCanProceed, which runs when a weekday, an address, whole day or
        /// recurrence changes.
        /// </summary>
        private bool isProceedEnabled = false;

        public bool IsProceedEnabled
        {
            get { return isProceedEnabled; }
            set
            {
                if (isProceedEnabled == value)
                    return;
                isProceedEnabled = value;
                RaisePropertyChanged(nameof(IsProceedEnabled));
            }
        }

        /// <summary>
        /// Copied into the save request as is; no method in this class writes it.
        /// </summary>
        private bool isSelfDeliverEnabled;

        public bool IsSelfDeliverEnabled
        {
            get { return isSelfDeliverEnabled; }
            set
            {
                if (isSelfDeliverEnabled == value)
                    return;
                isSelfDeliverEnabled = value;
                RaisePropertyChanged(nameof(IsSelfDeliverEnabled));
            }
        }




        public AddWeekdayPageModel(ICarOwnerService carOwnerService, ISecurityTokenDataStore securityTokenDataStore)
        {
            _carOwnerService = carOwnerService;
            _securityTokenDataStore = securityTokenDataStore;
            GetWeekDayCommand = new Command(() =>
            {
                GetWeekDay();
            });

            // The command parameter must be a DayOfWeekViewModel, or the cast throws.
            SelectWeekdayCommand = new Command((selectedDay) =>
            {
                SelectWeekday((DayOfWeekViewModel)selectedDay);
            });

            CheckActiveCommand = new Command(() =>
            {
                CheckActive();
            });

            CheckRecurrenceCommand = new Command(() =>
            {
                CheckRecurrence();
            });

            PopStartTimePickerCommand = new Command(() =>
            {
                PopStartTimePicker();
            });

            PopEndTimePickerCommand = new Command(() =>
            {
                PopEndTimePicker();
            });

            OpenAddressCommand = new Command(async () =>
            {
                await OpenAddressAsync();
            });

            GetDefaultAddressCommand = new Command(async () =>
            {
                await GetDefaultAddressAsync();
            });

            SaveCommand = new Command(async () =>
            {
                await SaveAsync();
            });
        }

        /// <summary>
        /// Builds one CarAvailabilityDayOfWeekDTO per selected day and sends them together in one
        /// request. On a false result the page stays open, with the loading popup hidden and taps
        /// re-enabled.
        /// </summary>
        private async Task SaveAsync()
        {
            // Ignore taps while a previous save or navigation is still running.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            UpdateCarRentalAvailabilityDTO updateCarRentalAvailabilityDTO = new UpdateCarRentalAvailabilityDTO();
            foreach (DayOfWeekViewModel dayOfWeekViewModel in SelectedWeekDays)
            {
                CarAvailabilityDayOfWeekDTO dayOfWeekDTO = new CarAvailabilityDayOfWeekDTO();
                dayOfWeekDTO.DayOfWeek = dayOfWeekViewModel.ActualValue;
                // Today's local date plus the picked time, converted to UTC. With StartTime 09:30
                // on a device at UTC+08:00 this gives 01:30 UTC the same day, while 02:00 local
                // becomes 18:00 UTC of the previous day.
                dayOfWeekDTO.StartTime = DateTime.Now.Date.Add(StartTime).ToUniversalTime();
                dayOfWeekDTO.EndTime = DateTime.Now.Date.Add(EndTime).ToUniversalTime();
                if (ActiveWholeDay)
                {
                    // Whole-day mode replaces the picked times with today's 00:00 and 23:59 local,
                    // also converted to UTC.
                    dayOfWeekDTO.StartTime = DateTime.Now.Date.AddHours(0).AddMinutes(0).ToUniversalTime();
                    dayOfWeekDTO.EndTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).ToUniversalTime();
                }
                updateCarRentalAvailabilityDTO.CarAvailabilityDayOfWeekList.Add(dayOfWeekDTO);
            }
            // Requests from this page always mark availability as by day.
            updateCarRentalAvailabilityDTO.IsActiveByDay = true;
            updateCarRentalAvailabilityDTO.LocationId = AddressId ?? AddressId.Value;
            updateCarRentalAvailabilityDTO.CarId = CarId;
            updateCarRentalAvailabilityDTO.IsSelfDeliverEnabled = IsSelfDeliverEnabled;
            bool result = await _carOwnerService.UpdateCarRentalAvailability(updateCarRentalAvailabilityDTO);
            if (result)
            {
                // Pops back, passing true as the data handed to the previous page model, the same
                // way AddressListPageModel hands back its chosen address.
                await CoreMethods.PopPageModel(true,false,true);
            }
            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the address list with true as init data, which AddressListPageModel.Init stores as
        /// IsOwner; the picked address comes back through ReverseInit.
        /// </summary>
        private async Task OpenAddressAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<AddressListPageModel>(true,false,true);
            IsPressEnabled = true;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Only an int init value is taken as the car id; anything else leaves CarId unchanged.
            if (initData is int)
            {
                var carId = (int)initData;
                CarId = carId;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Setup runs only on the first appearance, so returning from the address list does not
            // rebuild the tiles, which would leave SelectedWeekDays pointing at tiles no longer
            // shown.
            if (IsFirstLoad)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                GetWeekDay();
                // Execute starts the async lookup without awaiting it, so the default address may
                // be filled in after the loading popup closes.
                GetDefaultAddressCommand.Execute(null);
                IsFirstLoad = false;
                await PopupUtils.HideLoadingPopupAsync();
            }

        }

        /// <summary>
        /// Enables proceeding only when a time mode is set, an address is chosen and at least one
        /// day is selected. A time mode means whole day, or recurrence with both time texts filled.
        /// For example, whole day with no days picked gives false.
        /// </summary>
        public void CheckCanProceed()
        {
            if (ActiveWholeDay || (IsRecurrence && !string.IsNullOrEmpty(DisplayStartTime) && !string.IsNullOrEmpty(DisplayEndTime)))
            {

                if (AddressId.HasValue && SelectedWeekDays.Count > 0)
                {
                    IsProceedEnabled = true;
                    return;
                }
            }
            IsProceedEnabled = false;
        }

        /// <summary>
        /// Shows the stored default location only if it is still among the owner's locations; a
        /// stored 0 skips the service call.
        /// </summary>
        private async Task GetDefaultAddressAsync()
        {
            int defaultAddress = await _securityTokenDataStore.GetCarOwnerDefaultAddress();

            if (defaultAddress == 0)
                return;

            // If the id is not in the list, the placeholder address text stays.
            var address = (await _carOwnerService.GetCarOwnerLocation()).Where(x => x.Id == defaultAddress).FirstOrDefault();
            if (address == null)
                return;
            SelectedAddress = address.Address;
            AddressId = address.Id;
        }

        /// <summary>
        /// Gives focus to the end time picker of the current AddWeekdayPage; the cast throws if
        /// another page is current.
        /// </summary>
        private void PopEndTimePicker()
        {
            ((AddWeekdayPage)CurrentPage)._endTimePicker.Focus();
        }

        private void PopStartTimePicker()
        {
            ((AddWeekdayPage)CurrentPage)._startTimePicker.Focus();
        }

        /// <summary>
        /// Toggles recurrence; turning it on switches whole day off, so the two modes stay
        /// exclusive.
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
        /// Mirror of CheckRecurrence: switching whole day on clears recurrence.
        /// </summary>
        private void CheckActive()
        {
            ActiveWholeDay = !ActiveWholeDay;
            if (ActiveWholeDay)
            {
                IsRecurrence = false;
            }
        }

        /// <summary>
        /// Flips the tapped tile and adds it to SelectedWeekDays or removes it by reference, then
        /// refreshes IsProceedEnabled.
        /// </summary>
        private void SelectWeekday(DayOfWeekViewModel selectedDay)
        {
            selectedDay.IsSelected = !selectedDay.IsSelected;
            if (selectedDay.IsSelected)
            {
                SelectedWeekDays.Add(selectedDay);
            }
            else
            {
                SelectedWeekDays.Remove(selectedDay);
            }
            CheckCanProceed();
        }

        /// <summary>
        /// Builds one tile per DayOfWeek name. The label is only the first letter, so Sunday and
        /// Saturday both show S, and Tuesday and Thursday both show T.
        /// </summary>
        private void GetWeekDay()
        {
            // Clearing first keeps repeated calls from adding a second set of seven tiles.
            DisplayWeekDays.Clear();
            List<string> dayNames = System.Enum.GetNames(typeof(DayOfWeek)).ToList();
            foreach (string dayName in dayNames)
            {
                DayOfWeekViewModel dayOfWeekViewModel = new DayOfWeekViewModel();
                dayOfWeekViewModel.DisplayValue = dayName.FirstOrDefault().ToString();
                // Parsing the name back gives the enum value that SaveAsync sends, since the
                // one-letter label cannot tell days apart.
                dayOfWeekViewModel.ActualValue = (DayOfWeek)System.Enum.Parse(typeof(DayOfWeek), dayName);
                DisplayWeekDays.Add(dayOfWeekViewModel);
            }
        }

        /// <summary>
        /// Receives data from a popped page. Only an AddressViewModel, as sent by
        /// AddressListPageModel outside edit mode, changes the address; other returned values are
        /// ignored.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            AddressViewModel addressViewModel = returnedData as AddressViewModel;
            if (addressViewModel != null)
            {
                SelectedAddress = addressViewModel.FullAddress;
                AddressId = addressViewModel.Id;
                CheckCanProceed();
            }
        }
    }
}
