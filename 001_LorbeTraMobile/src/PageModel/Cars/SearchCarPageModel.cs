/*
 * A Xamarin.Forms page model that finds rental cars, shows them in a list and narrows that list
 * with filters. Init reads the search text and an optional state id from the navigation data.
 * ViewIsAppearing starts the location and favourite-car lookups, and on first load also starts the
 * search. GetFilteredCarsAsync picks one of four service queries, turns the results into
 * CarViewModel items in AllCar, and copies them into FilteredCars for display. ReverseInit
 * receives the filter chosen on the filter page and rebuilds FilteredCars from AllCar. The two
 * exposed tasks are shared state: the converters await them so that favourite flags and distances
 * are ready before each item is built.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;

using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Bookings;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.DTO.CarOwner;

namespace LorbeTra.Mobile.PageModel.Cars
{
    public class SearchCarPageModel : BasePageModel
    {
        /// <summary>
        /// Services are supplied through the constructor and kept for every later lookup.
        /// </summary>
        private ICarService _carService;
        private IUserService _userService;
        private ISharedService _sharedService;
        private readonly IGoogleMapsApiService _googleMapsApiService;

        /// <summary>
        /// The default booking window starts now and ends one day later, with both times set to the
        /// current time of day.
        /// </summary>
        private DateTime _startDate = DateTime.Now;
        private DateTime _endDate = DateTime.Now.AddDays(1);
        private TimeSpan _startTime = DateTime.Now.TimeOfDay;
        private TimeSpan _endTime = DateTime.Now.TimeOfDay;

        /// <summary>
        /// AllCar holds the full result of the last query. FilteredCars is what the list shows.
        /// Every filter pass starts again from AllCar, so filters never stack on top of an earlier
        /// filtered list.
        /// </summary>
        private List<CarViewModel> _allCar = new List<CarViewModel>();
        private ObservableCollection<CarViewModel> _filteredCars = new ObservableCollection<CarViewModel>();
        /// <summary>
        /// Filled by GetSavedCars on each appearance and read by the converters to set IsFavorite
        /// on each car.
        /// </summary>
        private List<CarDTO> SavedFavouriteCar = new List<CarDTO>();
        /// <summary>
        /// Filled once by GetRushBookingSetting; Init fetches it again only while the list is still
        /// empty.
        /// </summary>
        private List<SettingDTO> RushBookingSettings = new List<SettingDTO>();

        /// <summary>
        /// Each command property follows the same pattern: the setter raises a change only when a
        /// different command object is assigned. The constructor assigns each command once.
        /// </summary>
        private ICommand _popStartDatePickerCommand;
        public ICommand PopStartDatePickerCommand
        {
            get => _popStartDatePickerCommand;
            set
            {
                if (Equals(_popStartDatePickerCommand, value))
                    return;

                _popStartDatePickerCommand = value;
                RaisePropertyChanged(nameof(PopStartDatePickerCommand));
            }
        }

        private ICommand _popEndDatePickerCommand;
        public ICommand PopEndDatePickerCommand
        {
            get => _popEndDatePickerCommand;
            set
            {
                if (Equals(_popEndDatePickerCommand, value))
                    return;

                _popEndDatePickerCommand = value;
                RaisePropertyChanged(nameof(PopEndDatePickerCommand));
            }
        }

        private ICommand _getFilteredCarsCommand;
        public ICommand GetFilteredCarsCommand
        {
            get => _getFilteredCarsCommand;
            set
            {
                if (Equals(_getFilteredCarsCommand, value))
                    return;

                _getFilteredCarsCommand = value;
                RaisePropertyChanged(nameof(GetFilteredCarsCommand));
            }
        }

        private ICommand _selectCarCommand;
        public ICommand SelectCarCommand
        {
            get => _selectCarCommand;
            set
            {
                if (Equals(_selectCarCommand, value))
                    return;

                _selectCarCommand = value;
                RaisePropertyChanged(nameof(SelectCarCommand));
            }
        }

        private ICommand _goFilterPageCommand;
        public ICommand GoFilterPageCommand
        {
            get => _goFilterPageCommand;
            set
            {
                if (Equals(_goFilterPageCommand, value))
                    return;

                _goFilterPageCommand = value;
                RaisePropertyChanged(nameof(GoFilterPageCommand));
            }
        }

        private ICommand _searchCarFromTextCommand;
        public ICommand SearchCarFromTextCommand
        {
            get => _searchCarFromTextCommand;
            set
            {
                if (Equals(_searchCarFromTextCommand, value))
                    return;

                _searchCarFromTextCommand = value;
                RaisePropertyChanged(nameof(SearchCarFromTextCommand));
            }
        }

        private ICommand _bookmarkCommand;
        public ICommand BookmarkCommand
        {
            get => _bookmarkCommand;
            set
            {
                if (Equals(_bookmarkCommand, value))
                    return;

                _bookmarkCommand = value;
                RaisePropertyChanged(nameof(BookmarkCommand));
            }
        }

        private ICommand _rushCommand;
        public ICommand RushCommand
        {
            get => _rushCommand;
            set
            {
                if (Equals(_rushCommand, value))
                    return;

                _rushCommand = value;
                RaisePropertyChanged(nameof(RushCommand));
            }
        }

        /// <summary>
        /// Starts as Loading and stays that way until the first search sets None, and then Empty or
        /// None depending on the result count.
        /// </summary>
        private State _filterState = State.Loading;

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                if (DateTime.Equals(_startDate, value))
                    return;

                _startDate = value;
                RaisePropertyChanged(nameof(StartDate));
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (DateTime.Equals(_endDate, value))
                    return;

                _endDate = value;
                RaisePropertyChanged(nameof(EndDate));
            }
        }

        public TimeSpan StartTime
        {
            get => _startTime;
            set
            {
                if (TimeSpan.Equals(_startTime, value))
                    return;

                _startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }
        public TimeSpan EndTime
        {
            get => _endTime;
            set
            {
                if (TimeSpan.Equals(_endTime, value))
                    return;

                _endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        /// <summary>
        /// Compares by reference, so assigning a new list always raises the change, even when the
        /// contents are equal.
        /// </summary>
        public List<CarViewModel> AllCar
        {
            get => _allCar;
            set
            {
                if (Equals(AllCar, value))
                    return;

                _allCar = value;
                RaisePropertyChanged(nameof(AllCar));
            }
        }

        // For UI display and filter
        public ObservableCollection<CarViewModel> FilteredCars
        {
            get => _filteredCars;
            set
            {
                if (Equals(FilteredCars, value))
                    return;

                _filteredCars = value;
                RaisePropertyChanged(nameof(FilteredCars));
            }
        }

        private CarViewModel _selectedCar;
        public CarViewModel SelectedCar
        {
            get => _selectedCar;
            set
            {
                if (Equals(_selectedCar, value))
                    return;

                _selectedCar = value;
                RaisePropertyChanged(nameof(SelectedCar));
            }
        }

        private FilterCarViewModel _filterModel;
        public FilterCarViewModel FilterModel
        {
            get => _filterModel;
            set
            {
                if (Equals(_filterModel, value))
                    return;

                _filterModel = value;
                RaisePropertyChanged(nameof(FilterModel));
            }
        }

        /// <summary>
        /// Read from the settings entry keyed "RushBookingTime" and put into the rush alert text.
        /// </summary>
        private string _rushBookingHour;
        public string RushBookingHour
        {
            get => _rushBookingHour;
            set
            {
                if (string.Equals(_rushBookingHour, value, StringComparison.Ordinal))
                    return;

                _rushBookingHour = value;
                RaisePropertyChanged(nameof(RushBookingHour));
            }
        }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                    return;

                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Exposed so the converters can wait for the location before computing distances. It stays
        /// at its earlier value when the location is already known on appearance, so it may be null
        /// or already complete.
        /// </summary>
        Task _getCurrentLocationTask;
        public Task GetCurrentLocationTask
        {
            get => _getCurrentLocationTask;
            set
            {
                if (Equals(_getCurrentLocationTask, value))
                    return;

                _getCurrentLocationTask = value;
                RaisePropertyChanged(nameof(GetCurrentLocationTask));
            }
        }

        /// <summary>
        /// Reassigned on every appearance. It must be set before a search starts, because both
        /// converters await it.
        /// </summary>
        Task _getFavouriteCarsTask;
        public Task GetFavouriteCarsTask
        {
            get => _getFavouriteCarsTask;
            set
            {
                if (Equals(_getFavouriteCarsTask, value))
                    return;

                _getFavouriteCarsTask = value;
                RaisePropertyChanged(nameof(GetFavouriteCarsTask));
            }
        }

        public State FilterState
        {
            get => _filterState;
            set
            {
                if (_filterState == value)
                    return;

                _filterState = value;
                RaisePropertyChanged(nameof(FilterState));
            }
        }

        /// <summary>
        /// Passed to Utils.GetCurrentLocation so the location request can be cancelled through this
        /// source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Zero means no state is selected. A value above zero sends GetFilteredCarsAsync to the
        /// state query, ahead of any text rule.
        /// </summary>
        private int _selectedStateId = 0;
        /// <summary>
        /// Null until the first location lookup finishes. ViewIsAppearing looks the location up
        /// only while this is null, so once it is set, even to 0,0, it is not fetched again.
        /// </summary>
        private Location _currentLoc;

        /// <summary>
        /// Each Xamarin.Forms Command wraps an async method. Execute does not wait for that method,
        /// so overlap between commands is limited only by the IsPressEnabled checks inside them.
        /// </summary>
        public SearchCarPageModel(ICarService carService, IUserService userService, ISharedService sharedService, IGoogleMapsApiService googleMapsApiService)
        {
            _carService = carService;
            _userService = userService;
            _sharedService = sharedService;
            _googleMapsApiService = googleMapsApiService;

            SearchCarFromTextCommand = new Command(async () => await SearchCarFromTextAsync());
            GetFilteredCarsCommand = new Command(async () => await GetFilteredCarsAsync());
            SelectCarCommand = new Command(async () => await SelectCarAsync());
            GoFilterPageCommand = new Command(async () => await GoFilterPageAsync());
            // The generic command receives the tapped CarViewModel as its parameter from the
            // binding.
            BookmarkCommand = new Command<CarViewModel>(async (carVM) => await BookmarkAsync(carVM));
            RushCommand = new Command(async () => await RushAsync());
        }

        /// <summary>
        /// The navigation data is tested in order. A StateViewModel sets both the text and the
        /// state id. A SearchStateViewModel sets the text and, if present, the id. A plain string
        /// sets only the text. Any other data leaves the defaults in place. Example: a
        /// StateViewModel with Id 5 sets _selectedStateId to 5, so the first search queries cars by
        /// state.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            StateViewModel stateVM = initData as StateViewModel;
            if (stateVM != null)
            {
                SearchText = stateVM.Name;
                _selectedStateId = stateVM.Id;
            }
            else
            {
                SearchStateViewModel searchStateVM = initData as SearchStateViewModel;
                if (searchStateVM != null)
                {
                    SearchText = searchStateVM.SearchText;
                    if (searchStateVM.StateId != null)
                        _selectedStateId = searchStateVM.StateId.Value;
                }
                else
                {
                    string searchText = initData as string;
                    if (searchText != null)
                    {
                        SearchText = searchText;
                    }
                }
            }

            // The returned task is not awaited, so Init finishes before the settings arrive, and
            // RushBookingHour fills in later through its change notification.
            if (RushBookingSettings.Count == 0)
                GetRushBookingSetting();
        }

        /// <summary>
        /// Replaces the list with the service result, then takes the value of the entry whose key
        /// is "RushBookingTime".
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            RushBookingSettings.Clear();
            RushBookingSettings = await _sharedService.GetRushBookingSetting();
            RushBookingHour = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime").Value;
        }

        /// <summary>
        /// Overwrites the saved-favourites list with a fresh copy from the user service.
        /// </summary>
        async Task GetSavedCars()
        {
            SavedFavouriteCar = await _userService.GetSavedFavouriteCar();
        }

        /// <summary>
        /// Tries a live location fix first and falls back to the last known location. When both are
        /// null it stores 0,0. Either way, _currentLoc is always replaced at the end.
        /// </summary>
        async Task GetCurrentLocationAsync()
        {
            Location currentLocation = null;
            if (!(await PermissionUtils.CustomizeLocationPermissionGrant()))
            {
                // The lookup below still runs after this, and the assignment at the end of the
                // method replaces this value.
                _currentLoc = new Location { Latitude = 0, Longitude = 0 };
            }
            currentLocation = await Utils.GetCurrentLocation(_cancellationTokenSource);
            if (currentLocation == null)
            {
                currentLocation = await Utils.GetLastKnownLocation();
            }
            // Both coordinates fall back to 0 together, so a missing fix becomes the point 0,0
            // rather than null.
            double lat = currentLocation == null ? 0 : currentLocation.Latitude;
            double lon = currentLocation == null ? 0 : currentLocation.Longitude;
            _currentLoc = new Location { Latitude = lat, Longitude = lon };
        }

        /// <summary>
        /// The flag flips before the service call, so the icon changes at once. The new value then
        /// chooses the call. Example: IsFavorite goes from false to true, so SaveFavouriteCar is
        /// called with the car id. A second tap sets it back to false and calls DeleteFavouriteCar.
        /// </summary>
        async Task BookmarkAsync(CarViewModel vm)
        {
            vm.IsFavorite = !vm.IsFavorite;

            if (vm.IsFavorite)
                await _userService.SaveFavouriteCar(vm.Id);
            else
                await _userService.DeleteFavouriteCar(vm.Id);
        }

        /// <summary>
        /// Shows a message box with RushBookingHour placed into the text. The returned task
        /// completes when the user closes the alert.
        /// </summary>
        Task RushAsync()
        {
            return Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader,
                $"Host possibly accept booking request that is within {RushBookingHour} " +
                $"hours before session start.\r\n\r\nNote: LorbeTra does not guarantee the successful of the booking.", "Ok");
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The location is fetched only while
        /// unknown, favourites are fetched on every appearance, and the search runs only on first
        /// load. Each task is assigned before GetFilteredCarsAsync starts, because the converters
        /// inside the search await those task properties.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            List<Task> taskList = new List<Task>();

            if (_currentLoc == null)
            {
                GetCurrentLocationTask = GetCurrentLocationAsync();
                taskList.Add(GetCurrentLocationTask);
            }

            GetFavouriteCarsTask = GetSavedCars();
            taskList.Add(GetFavouriteCarsTask);

            // IsFirstLoad is cleared as soon as the search starts, so a second appearance during
            // the await does not start another first search.
            if (IsFirstLoad)
            {
                taskList.Add(GetFilteredCarsAsync());
                IsFirstLoad = false;
            }

            await Task.WhenAll(taskList);
        }

        /// <summary>
        /// Opens the details page for the tapped car. Afterwards SelectedCar is reset to null.
        /// Because the setter ignores equal values, tapping the same car again would otherwise
        /// raise no change.
        /// </summary>
        async Task SelectCarAsync()
        {
            if (SelectedCar == null)
                return;

            // IsPressEnabled blocks repeated taps while navigation is in progress. It is turned
            // back on only after the push completes.
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<CarDetailsPageModel>(SelectedCar);

            IsPressEnabled = true;
            SelectedCar = null;
        }

        /// <summary>
        /// The old state id is cleared so that a new text is matched afresh against state names. If
        /// no state matches, the id stays 0 and the text rules in GetFilteredCarsAsync decide the
        /// query.
        /// </summary>
        async Task SearchCarFromTextAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            //clear state id
            _selectedStateId = 0;
            //get state id from api
            await GetSearchStateIdAsync();

            await GetFilteredCarsAsync();

            IsPressEnabled = true;
        }

        /// <summary>
        /// The checks run in a fixed order. A state id wins over the text. Then comes the
        /// case-sensitive "tag:" prefix, then "airport:", and otherwise the text is geocoded.
        /// Example: with id 0 and text "airport:abc", FindCarByAirportTag runs and receives the
        /// whole text, prefix included.
        /// </summary>
        async Task GetFilteredCarsAsync()
        {
            // Any earlier Loading or Empty state is cleared before the query, so the empty view
            // does not stay up during the lookup.
            FilterState = State.None;

            if (_selectedStateId > 0)
            {
                await FindCarByState();
            }
            else if (SearchText != null && SearchText.StartsWith("tag:"))
            {
                await FindCarByTag();
            }
            else if (SearchText != null && SearchText.StartsWith("airport:"))
            {
                await FindCarByAirportTag();
            }
            else
            {
                // An empty text or a failed geocode comes back as 0,0, and that point is still
                // sent to the nearby-car query.
                GeocodeLocation geocodeLocation = await DecodeAddressToCoordinate();
                await FindCarByLocation(geocodeLocation.lat, geocodeLocation.lng);
            }

            SetStateOfFilteredCars();
        }

        /// <summary>
        /// A state matches when its lowercased name contains the lowercased text, and the first
        /// match in service order wins. Example: the text "North" matches the first state whose
        /// name contains "north". If nothing matches, the id stays 0.
        /// </summary>
        async Task GetSearchStateIdAsync()
        {
            // An empty text names no state; the search goes on by address.
            if (string.IsNullOrEmpty(SearchText)) return;
            var allStates = await _carService.GetAllStatesCarNumber();
            StateCarNumberDTO state = allStates.FirstOrDefault(x => x.StateName.ToLower().Contains(SearchText.ToLower()));
            if (state != null) _selectedStateId = state.StateId;
        }

        /// <summary>
        /// A null or empty FilteredCars sets Empty, which lets the view show the no-results state.
        /// Any item at all sets None.
        /// </summary>
        void SetStateOfFilteredCars()
        {
            if (FilteredCars == null || FilteredCars.Count <= 0)
            {
                FilterState = State.Empty;
            }
            else
            {
                FilterState = State.None;
            }
        }

        /// <summary>
        /// The visible list is cleared first so old results are not shown while the query runs. The
        /// whole SearchText, with its "airport:" prefix, is passed to the service.
        /// </summary>
        async Task FindCarByAirportTag()
        {
            FilteredCars.Clear();
            IsRefreshing = true;

            List<CarDTO> carDTOs = await _carService.GetCarByAirportTag(SearchText);
            AllCar = await ListDTOToViewModel(carDTOs);
            FilteredCars = new ObservableCollection<CarViewModel>(AllCar);

            IsRefreshing = false;
        }

        /// <summary>
        /// Same sequence as the airport query, but the full "tag:" text goes to the
        /// available-by-tag query.
        /// </summary>
        async Task FindCarByTag()
        {
            FilteredCars.Clear();
            IsRefreshing = true;

            List<CarDTO> carDTOs = await _carService.GetAvailableCarByTag(SearchText);
            AllCar = await ListDTOToViewModel(carDTOs);
            FilteredCars = new ObservableCollection<CarViewModel>(AllCar);

            IsRefreshing = false;
        }

        /// <summary>
        /// Queries by _selectedStateId, which must be above zero to reach here from
        /// GetFilteredCarsAsync.
        /// </summary>
        async Task FindCarByState()
        {
            FilteredCars.Clear();
            IsRefreshing = true;

            List<CarDTO> carDTOs = await _carService.GetCarByState(_selectedStateId);
            AllCar = await ListDTOToViewModel(carDTOs);
            FilteredCars = new ObservableCollection<CarViewModel>(AllCar);

            IsRefreshing = false;
        }

        /// <summary>
        /// Unlike the other three queries, this one does not clear FilteredCars first, and it uses
        /// the converter that takes distance from the server instead of computing it locally.
        /// </summary>
        async Task FindCarByLocation(double latitude, double longitude)
        {
            IsRefreshing = true;

            GetNearbyCarDTO getNearbyCarDTO = new GetNearbyCarDTO {
                Latitude = latitude,
                Longitude = longitude
            };
            List<CarDTO> carDTOs = await _carService.GetNearbyCarByLocation(getNearbyCarDTO);

            AllCar = await ListSearchDTOToViewModel(carDTOs);
            FilteredCars = new ObservableCollection<CarViewModel>(AllCar);

            IsRefreshing = false;
        }

        /// <summary>
        /// The filter page's options come from the current AllCar: its distinct display body types
        /// and its distinct brand names. Example: body types A, A and B give two car-type entries.
        /// The earlier FilterModel is passed along so the page can reopen with the last choices.
        /// </summary>
        async Task GoFilterPageAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            AdvanceFilterViewModel advFilterVM = new AdvanceFilterViewModel();
            advFilterVM.CarTypes = AllCar.Select(x => x.DisplayCarBodyType).Distinct().Select(x => new CarTypeViewModel { CarType = x }).ToList();
            advFilterVM.Brands = AllCar.Select(x => x.BrandName).Distinct().ToList();
            if (FilterModel != null)
                advFilterVM.FilterCarViewModel = FilterModel;

            await CoreMethods.PushPageModel<AdvanceFilterPageModel>(advFilterVM);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Called when the filter page returns. The conditions are applied one after another to
        /// AllCar, so every chosen condition must hold. Manual takes priority when both
        /// transmission flags are set. Any other returned data leaves the list unchanged.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            FilterCarViewModel filterCarVM = returnedData as FilterCarViewModel;

            if (filterCarVM != null)
            {
                FilterModel = filterCarVM;
                var filteredCarList = AllCar;
                if (filterCarVM.NewOnly)
                {
                    filteredCarList = filteredCarList.Where(x => x.IsNewListed).ToList();
                }
                if (filterCarVM.RushOnly)
                {
                    filteredCarList = filteredCarList.Where(x => x.IsRushHourBooking).ToList();
                }
                if (filterCarVM.IsManual)
                {
                    filteredCarList = filteredCarList.Where(x => x.TransmissionEnum == TransmissionEnum.Manual).ToList();
                }
                else if (filterCarVM.IsAuto)
                {
                    filteredCarList = filteredCarList.Where(x => x.TransmissionEnum == TransmissionEnum.Auto).ToList();
                }
                if (!string.IsNullOrEmpty(filterCarVM.SelectedBrand))
                {
                    filteredCarList = filteredCarList.Where(x => x.BrandName == filterCarVM.SelectedBrand).ToList();
                }
                // A car is kept when its display body type equals the CarType of any selected
                // entry.
                if (filterCarVM.SelectedCarTypes.Count > 0)
                {
                    filteredCarList = filteredCarList.Where(x => filterCarVM.SelectedCarTypes.FirstOrDefault(c => c.CarType == x.DisplayCarBodyType) != null).ToList();
                }
                // The same MinPrice to MaxPrice range, with both ends included, is checked against
                // the hourly rate, the daily rate, or both when both flags are set. Example: Min
                // 10, Max 50 and PerHourOnly keep a car with FeeRate 50 and drop one with FeeRate
                // 51.
                if (filterCarVM.PerHourOnly)
                {
                    filteredCarList = filteredCarList.Where(x => x.FeeRate >= (decimal)filterCarVM.MinPrice && x.FeeRate <= (decimal)filterCarVM.MaxPrice).ToList();
                }
                if (filterCarVM.PerDayOnly)
                {
                    filteredCarList = filteredCarList.Where(x => x.DayRate >= (decimal)filterCarVM.MinPrice && x.DayRate <= (decimal)filterCarVM.MaxPrice).ToList();
                }
                FilteredCars = new ObservableCollection<CarViewModel>(filteredCarList);
                SetStateOfFilteredCars();
            }
        }

        /// <summary>
        /// Both an empty search text and a null geocoder result give the point 0,0, so callers
        /// always receive a location object.
        /// </summary>
        async Task<GeocodeLocation> DecodeAddressToCoordinate()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                return new GeocodeLocation() { lat = 0.0, lng = 0.0 };
            }

            GeocodeLocation geocodeLocation = await _googleMapsApiService.GetCoordinateFromAddress(SearchText);

            if (geocodeLocation != null)
            {
                return geocodeLocation;
            }
            else
            {
                return new GeocodeLocation() { lat = 0.0, lng = 0.0 };
            }
        }

        #region Listview convert
        /// <summary>
        /// Builds one view model per car. On the first car it waits for the favourites and location
        /// tasks, and later cars find them already complete. Distance is computed here from the
        /// car's coordinates and _currentLoc. The result is sorted by ascending distance.
        /// </summary>
        async Task<List<CarViewModel>> ListDTOToViewModel(List<CarDTO> dto)
        {
            List<CarViewModel> list = new List<CarViewModel>();

            foreach (var car in dto)
            {
                CarViewModel vm = new CarViewModel();
                vm.Id = car.CarId;
                vm.Desc = car.Desc;
                vm.BrandName = car.BrandName;
                vm.BodyType = car.CarBodyType;
                // LastTripsDate is set to the time of conversion, not taken from the car data.
                vm.LastTripsDate = DateTime.Now;
                vm.Rating = car.Rating;
                vm.TotalTrips = car.TotalRent;
                vm.LocationAt = car.CurrentLocation;
                vm.DisplayName = car.DisplayName;
                vm.CarLatitude = car.CurrentLatitude;
                vm.CarLongitude = car.CurrentLongitude;
                // Both the hourly and the daily rate come from HourRate, each through its own
                // rounding helper in Utils.
                vm.FeeRate = Utils.RoundUpPriceAmount(car.HourRate);
                vm.DayRate = Utils.RoundingDayPriceAmount(car.HourRate);
                vm.CarNumberPlate = car.PlateNumber;
                vm.IsHourly = car.IsHourly;
                vm.IsDaily = car.IsDaily;
                vm.IsRushHourBooking = car.IsRushHourBooking;

                //Favourite cars
                if (!GetFavouriteCarsTask.IsCompleted)
                    await GetFavouriteCarsTask;
                vm.IsFavorite = SavedFavouriteCar.FirstOrDefault(x => x.CarId == vm.Id) != null;

                vm.FirstImageUrl = car.CoverPhotoUrl;
                if (!string.IsNullOrEmpty(car.CoverPhotoUrl))
                {
                    vm.ImageUrlList.Add(new CarImageViewModel { ImageUrl = car.CoverPhotoUrl, Type = CarPhotoType.CoverPhoto });
                }

                vm.IsNewListed = car.IsNewListed;
                vm.TransmissionEnum = car.TransmissionEnum;

                // The task is null when the location was already known on appearance, and then
                // only _currentLoc is checked.
                if (GetCurrentLocationTask != null && !GetCurrentLocationTask.IsCompleted)
                    await GetCurrentLocationTask;
                if (_currentLoc != null)
                    vm.Distance = Utils.CalculateDistance(car.CurrentLatitude, car.CurrentLongitude, _currentLoc.Latitude, _currentLoc.Longitude);

                list.Add(vm);
            }

            // OrderBy is a stable sort, so cars with equal distance keep the order the service
            // returned them in.
            list = list.OrderBy(x => x.Distance).ToList();

            return list;
        }

        /// <summary>
        /// Same mapping as ListDTOToViewModel, except distance. Here it is the server's
        /// DistanceDifference, rounded by Utils, so this converter does not wait for the location
        /// task.
        /// </summary>
        async Task<List<CarViewModel>> ListSearchDTOToViewModel(List<CarDTO> dto)
        {
            List<CarViewModel> list = new List<CarViewModel>();

            foreach (var car in dto)
            {
                CarViewModel vm = new CarViewModel();
                vm.Id = car.CarId;
                vm.Desc = car.Desc;
                vm.BrandName = car.BrandName;
                vm.BodyType = car.CarBodyType;
                vm.LastTripsDate = DateTime.Now;
                vm.Rating = car.Rating;
                vm.TotalTrips = car.TotalRent;
                vm.LocationAt = car.CurrentLocation;
                vm.DisplayName = car.DisplayName;
                vm.CarLatitude = car.CurrentLatitude;
                vm.CarLongitude = car.CurrentLongitude;
                vm.FeeRate = Utils.RoundUpPriceAmount(car.HourRate);
                vm.DayRate = Utils.RoundingDayPriceAmount(car.HourRate);
                vm.CarNumberPlate = car.PlateNumber;
                vm.IsHourly = car.IsHourly;
                vm.IsDaily = car.IsDaily;
                vm.IsRushHourBooking = car.IsRushHourBooking;

                //Favourite cars
                if (!GetFavouriteCarsTask.IsCompleted)
                    await GetFavouriteCarsTask;
                vm.IsFavorite = SavedFavouriteCar.FirstOrDefault(x => x.CarId == vm.Id) != null;

                vm.FirstImageUrl = car.CoverPhotoUrl;
                if (!string.IsNullOrEmpty(car.CoverPhotoUrl))
                {
                    vm.ImageUrlList.Add(new CarImageViewModel { ImageUrl = car.CoverPhotoUrl, Type = CarPhotoType.CoverPhoto });
                }

                vm.IsNewListed = car.IsNewListed;
                vm.TransmissionEnum = car.TransmissionEnum;

                // The distance comes from the nearby-car query itself, measured against the
                // searched point rather than the device location.
                vm.Distance = Utils.RoundUpDistance(car.DistanceDifference);

                list.Add(vm);
            }

            list = list.OrderBy(x => x.Distance).ToList();

            return list;
        }
        #endregion
    }
}
