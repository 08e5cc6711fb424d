/*
 * Drives a map page that shows nearby cars as price pins. On first appearance it gets the device
 * location, centres the map there and loads cars around it. Later camera moves reload cars around
 * the new centre, at most once every three seconds. _vm.CurrentLocation is the shared centre for
 * every car query: first load sets it, camera moves overwrite it, and GetCarsAsync reads it. An
 * address search only recentres the map. Tapping a car opens a details popup, and closing it with
 * a car Id pushes the car details page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.Cars;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Templates;
using LorbeTra.Mobile.Page.PopupPages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace LorbeTra.Mobile.PageModel.Cars
{
    public class CarsMapPageModel : BasePageModel
    {
        public ICommand GetCarsCommand
        {
            get => getCarsCommand;
            set
            {
                // Skipping equal values keeps bindings from being notified when the same command
                // is assigned again; the other properties below follow the same pattern.
                if (Equals(getCarsCommand, value))
                    return;
                getCarsCommand = value;

                RaisePropertyChanged("GetCarsCommand");
            }
        }

        public ICommand PopSelectedCarCommand
        {
        
            get => popSelectedCarCommand;
            set
            {
            if (Equals(popSelectedCarCommand, value))
                    return;
                popSelectedCarCommand = value;

                RaisePropertyChanged("PopSelectedCarCommand");
            }
        }

        public ICommand SearchAddressCommand
        {
            get => searchAddressCommand ;
            set
            {
                if (Equals(searchAddressCommand, value))
                    return;
                searchAddressCommand = value;

                RaisePropertyChanged("SearchAddressCommand");
            }
        }

        public ICommand MapCameraChangedCommand
        {
            get =>  mapCameraChangedCommand ;
            set
            {
                if (Equals(mapCameraChangedCommand, value))
                    return;
                mapCameraChangedCommand = value;

                RaisePropertyChanged("MapCameraChangedCommand");
            }
        }

        /// <summary>
        /// GetCarsAsync empties this collection before each query and then replaces it with a new
        /// one, so views see both a Clear and a property change.
        /// </summary>
        public ObservableCollection<CarViewModel> ShowCars
        {
            get =>  _showCars;
            set
            {
                if (Equals(_showCars, value))
                    return;
                _showCars = value;

                RaisePropertyChanged("ShowCars");
            }
        }

        public string SearchText
        {
            get => searchText;
            set 
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                    return;
                searchText = value;

                RaisePropertyChanged("SearchText");
            }
        }

        private readonly IGoogleMapsApiService _googleMapsApiService;
        private readonly ICarService _carService;
        private ObservableCollection<CarViewModel> _showCars = new ObservableCollection<CarViewModel>();
        private ICommand getCarsCommand ;
        private ICommand popSelectedCarCommand ;
        private ICommand searchAddressCommand ;
        private ICommand mapCameraChangedCommand;
        private string searchText ;

        /// <summary>
        /// CurrentLocation here is written by InitMapAsync and MapCameraChangedAsync and read by
        /// GetCarsAsync as the query centre.
        /// </summary>
        public CarsMapViewModel _vm = new CarsMapViewModel();
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Time of the last accepted camera move. It starts at construction time, so camera events
        /// in the first three seconds are dropped as well.
        /// </summary>
        private DateTime _lasttimeMapMove = DateTime.Now;

        public CarsMapPageModel(IGoogleMapsApiService googleMapsApiService, ICarService carService)
        {
            _carService = carService;
            _googleMapsApiService = googleMapsApiService;
            GetCarsCommand = new Command(async () => await GetCarsAsync());
            SearchAddressCommand = new Command(async () => await SearchAddressAsync());
            // The parameter is turned into a car Id through its text, e.g. the string "42" becomes
            // 42; text that is not an integer makes int.Parse throw.
            PopSelectedCarCommand = new Command<object>(async (selectedId) => await PopSelectedCarAsync(int.Parse(selectedId.ToString())));
            // The parameter must be a CameraPosition; the cast throws for any other non-null type.
            MapCameraChangedCommand = new Command<object>(async (location) => await MapCameraChangedAsync((CameraPosition)location));
        }

        private async Task MapCameraChangedAsync(CameraPosition location)
        {

            // Camera events are ignored until the first load has finished, so the initial centring
            // done by ViewIsAppearing does not start a second query alongside its own.
            if (location != null && location.Target != null && !IsFirstLoad)
            {
                DateTime dt = DateTime.Now;
                var v = dt.Subtract(_lasttimeMapMove);

                // With the last accepted move at 10:00:00, an event at 10:00:02 (2 s) is dropped,
                // not deferred. One at 10:00:04 passes and becomes the new reference time.
                if (v.TotalSeconds < 3)
                    return;

                _lasttimeMapMove = DateTime.Now;

                // Only the coordinates are copied into the existing CurrentLocation object before
                // cars are reloaded around the new centre.
                _vm.CurrentLocation.Latitude = location.Target.Latitude;
                _vm.CurrentLocation.Longitude = location.Target.Longitude;
                await GetCarsAsync();
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // InitMapAsync must finish before GetCarsAsync, which returns early while
            // CurrentLocation is null. IsFirstLoad is cleared only afterwards, and that is what
            // enables camera-driven reloads.
            if (IsFirstLoad)
            {
                await InitMapAsync();
                await GetCarsAsync();

                IsFirstLoad = false;
            }
        }

        private async Task SearchAddressAsync()
        {
            // Null or empty search text does nothing.
            if (string.IsNullOrEmpty(SearchText))
                return;

            GeocodeLocation mapLocation = await _googleMapsApiService.GetCoordinateFromAddress(SearchText);

            // A found address only recentres the map; this method does not itself reload cars. No
            // match shows a localized alert popup instead.
            if (mapLocation != null)
            {
                MoveMap(mapLocation.lat, mapLocation.lng);
            }
            else
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, Resources.Language.AppResources.Alert,
               Resources.Language.AppResources.PleaseKeyInMoreDetails, "Ok", false);
                return;
            }
        }

        private async Task InitMapAsync()
        {
            // If no location comes back, CurrentLocation and the map keep their previous state.
            var location = await Utils.GetCurrentLocation(this._cancellationTokenSource);
            if (location != null)
            {
                _vm.CurrentLocation = location;

                _vm.CurrentLocation.Longitude = location.Longitude;
                _vm.CurrentLocation.Latitude = location.Latitude;

                MoveMap(_vm.CurrentLocation.Latitude, _vm.CurrentLocation.Longitude);
            }
        }

        private async void MoveMap(double latitude, double longitude)
        {
            
            try
            {
              
                var mPage = CurrentPage as CarsMapPage;
                var map = mPage._carMap;

                var position = new Position(latitude, longitude);
                // The span is 0.01 degrees in both latitude and longitude around the position,
                // about 1.1 km north to south.
                var mapSpan = new MapSpan(position, 0.01, 0.01);

                // On iOS the move is posted only after a 100 ms delay.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(100);
                }

                // MoveToRegion runs animated on the main thread; this method returns without
                // waiting for it.
                Device.BeginInvokeOnMainThread(() => map.MoveToRegion(mapSpan, true));
                var region = map.Region;


            }
            catch (Exception ex)
            {
                return;
            }
        }


        private async Task GetCarsAsync()
        {
            try
            {
                var mPage = CurrentPage as CarsMapPage;
                var map = mPage._carMap;

                if (_vm.CurrentLocation == null)
                    return;


                // Existing cars and pins are removed before the request, so the map shows no pins
                // while it runs.
                ShowCars.Clear();
                map.Pins.Clear();

                GetNearbyCarDTO dto = new GetNearbyCarDTO();

                dto.Latitude = _vm.CurrentLocation.Latitude;
                dto.Longitude = _vm.CurrentLocation.Longitude;

                List<CarDTO> _list = await _carService.GetNearbyCarByLocation(dto);

                List<CarViewModel> _carVMList = new List<CarViewModel>();

                foreach (var item in _list)
                {
                    CarViewModel carVM = new CarViewModel();

                    carVM.Id = item.CarId;
                    // Both displayed rates are derived from HourRate by the Utils rounding
                    // helpers; no daily rate is read from the DTO.
                    carVM.FeeRate = Utils.RoundUpPriceAmount(item.HourRate);
                    carVM.DayRate = Utils.RoundingDayPriceAmount(item.HourRate);
                    carVM.CarLatitude = item.CurrentLatitude;
                    carVM.CarLongitude = item.CurrentLongitude;

                    carVM.LocationAt = item.CurrentLocation;
                    carVM.TotalTrips = item.TotalRent;
                    carVM.DisplayName = item.DisplayName;
                    carVM.Rating = item.Rating;
                    carVM.CarNumberPlate = item.PlateNumber;
                    carVM.IsHourly = item.IsHourly;
                    carVM.IsDaily = item.IsDaily;
                    carVM.IsRushHourBooking = item.IsRushHourBooking;

                    // A cover photo becomes an image entry and FirstImageUrl only when its URL is
                    // non-empty.
                    if (!string.IsNullOrEmpty(item.CoverPhotoUrl))
                    {
                        carVM.ImageUrlList.Add(new CarImageViewModel { ImageUrl = item.CoverPhotoUrl, Type = Enum.CarPhotoType.CoverPhoto });
                        carVM.FirstImageUrl = item.CoverPhotoUrl;
                    }

                    _carVMList.Add(carVM);
                }


                // Assigning a new collection raises the ShowCars change notification for the page.
                ShowCars = new ObservableCollection<CarViewModel>(_carVMList);

                // Pins are added one second after the list is published.
                await Task.Delay(1000);

                foreach (var item in ShowCars)
                {
                    // Tag holds the car Id as decimal text (42 gives "42"), the form
                    // PopSelectedCarCommand parses back. The icon is rendered from a PinView
                    // showing the fee rate.
                    Pin customPin = new Pin
                    {
                        Label = item.LocationAt,
                        Tag = item.Id.ToString(),
                        Address = item.LocationAt,
                        Type = PinType.Place,
                        Icon = BitmapDescriptorFactory.FromView(new PinView(item.FeeRate.ToString())),
                        Position = new Position(item.CarLatitude, item.CarLongitude),
                    };

                    map.Pins.Add(customPin);
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private async Task PopSelectedCarAsync(int selectedId)
        {
            // IsPressEnabled blocks further taps while a popup or navigation from an earlier tap
            // is still in progress.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // SelectedCar is null when no car in ShowCars has the tapped Id.
            var popup = new CarDetailsPopupPage
            {
                SelectedCar = ShowCars.Where(x => x.Id == selectedId).FirstOrDefault()
            };

            await PopupNavigation.Instance.PushAsync(popup, true);
            // Waits until the popup closes; a positive Id means the details page should open.
            var carId = await popup.PopupClosedTask;

            if (carId > 0)
            {
                // The car is looked up again in ShowCars, which a reload may have replaced while
                // the popup was open. If the car is gone, nothing is pushed.
                var _selectedCarViewModel = ShowCars.Where(x => x.Id == carId).FirstOrDefault();

                if (_selectedCarViewModel != null)
                    await CoreMethods.PushPageModel<CarDetailsPageModel>(_selectedCarViewModel, false, true);
            }

            IsPressEnabled = true;
        }
    }
}
