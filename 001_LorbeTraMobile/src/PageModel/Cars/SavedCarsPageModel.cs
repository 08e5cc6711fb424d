/*
 * Loads and shows the user's saved cars. On the first appearance with internet access it asks the
 * user service for the saved cars, turns each CarDTO into a CarViewModel and publishes them
 * through SavedCars, while SavedCarsState and IsRefreshing tell the view whether the list is
 * loading, empty or filled. It also fetches the rush-booking settings from the shared service and
 * keeps the "RushBookingTime" value for the rush alert text. The constructor builds commands that
 * route refresh, selection, removal and rush taps to private async methods. Selection and removal
 * share the inherited IsPressEnabled flag, so a second tap is ignored until the first one
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Cars
{
    public class SavedCarsPageModel : BasePageModel
    {
        #region Fields
        private readonly IUserService _userService;
        private readonly ISharedService _sharedService;        
        private ObservableCollection<CarViewModel> _savedCars = new ObservableCollection<CarViewModel>();
        /// <summary>
        /// An empty list means the settings have not been fetched yet, and ViewIsAppearing relies
        /// on that to decide whether to request them; a fetch replaces the whole list with the
        /// service result.
        /// </summary>
        private List<SettingDTO> RushBookingSettings = new List<SettingDTO>();
        #endregion

        #region Commands
        private ICommand _getSavedCarsCommand;
        public ICommand GetSavedCarsCommand
        {
            get { return _getSavedCarsCommand; }
            set
            {
                if (object.Equals(_getSavedCarsCommand, value))
                    return;
                _getSavedCarsCommand = value;
                RaisePropertyChanged("GetSavedCarsCommand");
            }
        }

        private ICommand _selectCarCommand;
        public ICommand SelectCarCommand
        {
            get { return _selectCarCommand; }
            set
            {
                if (object.Equals(_selectCarCommand, value))
                    return;
                _selectCarCommand = value;
                RaisePropertyChanged("SelectCarCommand");
            }
        }

        private ICommand _removeSavedCarCommand;
        public ICommand RemoveSavedCarCommand
        {
            get { return _removeSavedCarCommand; }
            set
            {
                if (object.Equals(_removeSavedCarCommand, value))
                    return;
                _removeSavedCarCommand = value;
                RaisePropertyChanged("RemoveSavedCarCommand");
            }
        }

        private ICommand _refreshCommand;
        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
            set
            {
                if (object.Equals(_refreshCommand, value))
                    return;
                _refreshCommand = value;
                RaisePropertyChanged("RefreshCommand");
            }
        }

        private ICommand _rushCommand;
        public ICommand RushCommand
        {
            get { return _rushCommand; }
            set
            {
                if (object.Equals(_rushCommand, value))
                    return;
                _rushCommand = value;
                RaisePropertyChanged("RushCommand");
            }
        }

        #endregion

        #region Properties
        private CarViewModel _selectedCar;
        public CarViewModel SelectedCar
        {
            get { return _selectedCar; }
            set
            {
                if (object.Equals(_selectedCar, value))
                    return;
                _selectedCar = value;
                RaisePropertyChanged("SelectedCar");
            }
        }

        public ObservableCollection<CarViewModel> SavedCars
        {
            get { return _savedCars; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning the new collection built in GetSavedCarsAsync always raises the
                // change, and the view rebinds to it.
                if (object.Equals(SavedCars, value))
                    return;
                _savedCars = value;
                RaisePropertyChanged("SavedCars");
            }
        }

        private string rushBookingHour;
        public string RushBookingHour
        {
            get { return rushBookingHour; }
            set
            {
                // Ordinal comparison means only an exact change in the text raises a notification.
                if (String.Equals(rushBookingHour, value, StringComparison.Ordinal))
                    return;
                rushBookingHour = value;
                RaisePropertyChanged("RushBookingHour");
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                RaisePropertyChanged("IsRefreshing");
            }
        }

        private State _savedCarsState;
        /// <summary>
        /// Set to Loading while a fetch runs, Empty when the list has no cars and None when it has
        /// at least one.
        /// </summary>
        public State SavedCarsState
        {
            get { return _savedCarsState; }
            set
            {
                if (_savedCarsState == value) return;
                _savedCarsState = value;
                RaisePropertyChanged("SavedCarsState");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Each command wraps its async method in a lambda. Executing a command returns once that
        /// method reaches its first await, so callers such as ViewIsAppearing continue before the
        /// work is done.
        /// </summary>
        public SavedCarsPageModel(ISharedService sharedService, IUserService userService)
        {
            _userService = userService;
            _sharedService = sharedService;
            RefreshCommand = new Command(async () => await RefreshAsync());
            GetSavedCarsCommand = new Command(async () => await GetSavedCarsAsync());
            SelectCarCommand = new Command(async () => await SelectCarAsync());
            // The command parameter comes from the view and is cast to CarViewModel before
            // removal.
            RemoveSavedCarCommand = new Command<object>(async (selectedCar) => await RemoveSavedCarAsync((CarViewModel)selectedCar));
            RushCommand = new Command(async () => await RushAsync());
        }
        #endregion

        #region Overrides
        /// <summary>
        /// On view is appering
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Saved cars load only once per page model, and IsFirstLoad is cleared only after a
            // load starts. If the first appearance has no internet, the next appearance tries
            // again; after that only RefreshCommand reloads the list.
            if (IsFirstLoad && HasInternetAccess)
            {
                GetSavedCarsCommand.Execute(null);
                IsFirstLoad = false;
            }
            if (RushBookingSettings.Count == 0)
            {
                // This call is not awaited, so the page keeps appearing while the settings request
                // runs, and RushBookingHour is filled in whenever it completes.
                GetRushBookingSetting();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Get Setting for Rush Booking
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            RushBookingSettings.Clear();
            RushBookingSettings = await _sharedService.GetRushBookingSetting();
            // Keeps the value of the setting whose key is "RushBookingTime" as the hour text used
            // in the rush alert.
            RushBookingHour = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime").Value;
        }

        /// <summary>
        /// Refresh saved car after get internet connection
        /// </summary>
        /// <returns>a <see cref="Task"/> representing the asynchronous operation</returns>
        private async Task RefreshAsync()
        {
            // With a connection, reuses GetSavedCarsCommand so refresh and first load follow the
            // same path; otherwise it clears IsLoading and shows the connection message.
            if (HasInternetAccess)
            {
                GetSavedCarsCommand.Execute(null);
            }
            else
            {
                IsLoading = false;
                ShowInternetIssue();
            }
        }

        /// <summary>
        /// Remove a car from savedcars
        /// </summary>
        /// <returns>a <see cref="Task"/> representing the asynchronous operation</returns>
        private async Task RemoveSavedCarAsync(CarViewModel selectedCar)
        {
            if (!IsPressEnabled)
                return;

            // The car is removed from the list before the service delete is awaited, so the list
            // updates at once. The state is then recomputed: with two cars, removing one leaves a
            // Count of 1 and state None, and removing the other leaves 0 and state Empty.
            IsPressEnabled = false;
            SavedCars.Remove(selectedCar);
            await _userService.DeleteFavouriteCar(selectedCar.Id);
            if (SavedCars == null || SavedCars.Count == 0)
                SavedCarsState = State.Empty;
            else
                SavedCarsState = State.None;

            IsPressEnabled = true;
        }

        /// <summary>
        /// Select a car to navigate to car details page
        /// </summary>
        /// <returns>a <see cref="Task"/> representing the asynchronous operation</returns>
        private async Task SelectCarAsync()
        {
            // Returns when nothing is selected, which also covers the selection being reset to
            // null at the end of this method.
            if (SelectedCar == null)
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            // The selected CarViewModel is passed to CarDetailsPageModel as its data, and presses
            // stay disabled until the push has completed.
            await CoreMethods.PushPageModel<CarDetailsPageModel>(SelectedCar, animate: true);

            IsPressEnabled = true;
            // Clearing the selection lets the same car be picked again later.
            SelectedCar = null;
        }

        /// <summary>
        /// Display info, when click on Rush
        /// </summary>
        /// <returns>a <see cref="Task"/> representing the asynchronous operation</returns>
        private async Task RushAsync()
        {
            // The hour text is joined into the message. If the settings have not arrived yet and
            // RushBookingHour is still null, concatenation inserts nothing in its place.
            await Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader,
                 "Host possibly accept booking request that is within " + RushBookingHour + " hours before session start.\r\n\r\nNote: LorbeTra does not guarantee the successful of the booking.",
                 "Ok");
        }

        /// <summary>
        /// Get all saved cars
        /// </summary>
        /// <returns>a <see cref="Task"/> representing the asynchronous operation</returns>
        private async Task GetSavedCarsAsync()
        {
            IsRefreshing = true;
            SavedCarsState = State.Loading;
            // Empties the current list first, so the view shows no stale cars while the request
            // runs.
            SavedCars.Clear();
            List<CarDTO> lstCars = await _userService.GetSavedFavouriteCar();

            List<CarViewModel> carsList = new List<CarViewModel>();
            // Each DTO is copied field by field. FeeRate and DayRate are both derived from
            // HourRate, through the hourly and daily rounding helpers in Utils.
            foreach (CarDTO car in lstCars)
            {
                CarViewModel carViewModel = new CarViewModel();
                carViewModel.Id = car.CarId;
                carViewModel.CoverImage = car.CoverPhotoUrl;
                carViewModel.FeeRate = Utils.RoundingPriceAmount(car.HourRate);
                carViewModel.DayRate = Utils.RoundingDayPriceAmount(car.HourRate);
                carViewModel.LocationAt = car.CurrentLocation;
                carViewModel.TotalTrips = car.TotalRent;
                carViewModel.DisplayName = car.DisplayName;
                carViewModel.IsHourly = car.IsHourly;
                carViewModel.IsDaily = car.IsDaily;
                carViewModel.IsRushHourBooking = car.IsRushHourBooking;
                carViewModel.CarNumberPlate = car.PlateNumber;
                carViewModel.Rating = car.Rating;
                carsList.Add(carViewModel);
            }

            // Building a new collection from the mapped list gives the view one property change
            // instead of one collection event per added car.
            SavedCars = new ObservableCollection<CarViewModel>(carsList);
            // The state is set from the finished list before IsRefreshing is turned back off.
            if (SavedCars == null || SavedCars.Count == 0)
                SavedCarsState = State.Empty;
            else
                SavedCarsState = State.None;

            IsRefreshing = false;
        }
        #endregion
    }
}
