/*
 * Runs a car detail screen. On its first appearance it loads the user's saved favourite cars, then
 * the car's full detail, and maps that detail onto the Car view model, the photo list, the reviews
 * and the feature list. The booking dates come back from the date selection page through
 * ReverseInit. ContinueAsync passes through a fixed chain of checks before it builds an
 * AddCarRentalRequestDTO for the booking requirement page: a stored username, a verified profile,
 * no outstanding payments, an unexpired licence, both dates chosen, the daily minimum and the rush
 * window. Most navigation handlers share the base IsPressEnabled flag so that a handler cannot
 * start again while it is already running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Cars;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.PageModel.Payment;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Bookings;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Cars
{
    /// <summary>
    /// Car arrives through Init and is filled in place by LoadCarDetail. The booking fields are
    /// filled by ReverseInit.
    /// </summary>
    public class CarDetailsPageModel : BasePageModel
    {
        #region Fields
        /// <summary>
        /// Injected services. The class only reads these fields and never replaces them after
        /// construction.
        /// </summary>
        private readonly ICarService _carService;
        private readonly IUserService _userService;
        private readonly IAuthService _authService;
        private readonly IPaymentService _paymentService;
        private readonly ISharedService _sharedService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// Backing fields for the bindable commands. The constructor assigns each of them once.
        /// </summary>
        private ICommand _popImageCommand;
        private ICommand _continueCommand;
        private ICommand _bookMarkCommand;
        private ICommand _viewMoreFeaturesCommand;
        private ICommand _viewAllReviewsCommand;
        private ICommand _selectDateCommand;
        private ICommand _viewAllImagesCommand;
        private ICommand _hideOrShowSpecsCommand;
        private ICommand _rushCommand;
        /// <summary>
        /// Both dates start as DateTime.MinValue. They change only when ReverseInit receives a
        /// SelectPeriodViewModel.
        /// </summary>
        private DateTime _pickupDate;
        private DateTime _dropOffDate;
        /// <summary>
        /// The host availability window is copied from the date selection result and passed
        /// unchanged into the rental request.
        /// </summary>
        private DateTime _HostAvailableTimeFrom;
        private DateTime _HostAvailableTimeTo;
        /// <summary>
        /// These flags are set to true by ReverseInit only when the matching date is not
        /// DateTime.MinValue. Nothing in this class sets them back to false.
        /// </summary>
        private bool _pickupDateSet;
        private bool _dropOffDateSet;
        private bool _isShowingCarSpecs;
        /// <summary>
        /// Holds the rush booking hour count as text from the shared settings. It stays null until
        /// a "RushBookingTime" setting is found.
        /// </summary>
        private string _rushBookingHour;
        /// <summary>
        /// Holds at most the two newest reviews, ordered by ReviewedAt, for the summary section.
        /// </summary>
        private ObservableCollection<ReviewViewModel> _firstTwoReviews = new ObservableCollection<ReviewViewModel>();
        private ObservableCollection<FeaturesViewModel> _carFeatures = new ObservableCollection<FeaturesViewModel>();
        /// <summary>
        /// The cover photo entry always comes first here, followed by every non-cover photo in the
        /// order the server sent them.
        /// </summary>
        private ObservableCollection<CarImageViewModel> _carImagesUrlList = new ObservableCollection<CarImageViewModel>();
        private CarViewModel _car;
        private UserProfileDTO _profile;
        private string _imageUrl;
        /// <summary>
        /// GetSavedCars replaces this list, and LoadCarDetail reads it to work out Car.IsFavorite.
        /// </summary>
        private List<CarDTO> SavedFavouriteCar = new List<CarDTO>();
        /// <summary>
        /// An empty list makes ViewIsAppearing fetch the settings again on the next appearance.
        /// </summary>
        private List<SettingDTO> RushBookingSettings = new List<SettingDTO>();
        /// <summary>
        /// Passed to the current location lookup in GetCurrentLocation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        #endregion

        #region Constructor
        /// <summary>
        /// Xamarin Command runs each async lambda without awaiting it. Repeated taps are therefore
        /// held back only by the IsPressEnabled checks inside the handlers, and BookmarkAsync and
        /// RushAsync have no such check.
        /// </summary>
        public CarDetailsPageModel(ICarService carService,
                                   IUserService userService,
                                   IAuthService authService,
                                   ISecurityTokenDataStore securityTokenDataStore,
                                   IPaymentService paymentService,
                                   ISharedService sharedService)
        {
            _carService = carService;
            _userService = userService;
            _authService = authService;
            _paymentService = paymentService;
            _sharedService = sharedService;
            _securityTokenDataStore = securityTokenDataStore;

            BookmarkCommand = new Command(async () => await BookmarkAsync());
            ViewMoreFeaturesCommand = new Command(async () => await ViewMoreFeaturesAsync());
            ViewAllReviewsCommand = new Command(async () => await ViewAllReviewsAsync());
            SelectDateCommand = new Command(async () => await SelectDateAsync());
            ViewAllImagesCommand = new Command(async () => await ViewAllImagesAsync());
            ContinueCommand = new Command(async () => await ContinueAsync());
            HideOrShowSpecsCommand = new Command(async () => await HideOrShowSpecsAsync());
            RushCommand = new Command(async () => await RushAsync());
            // The command parameter must be non-null, because ToString is called on it to get the
            // photo URL.
            PopImageCommand = new Command<object>(async (imageUrl) => await PopImageAsync(imageUrl.ToString()));
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Every property setter below returns early on an equal value, so PropertyChanged is
        /// raised only when the value really changes.
        /// </summary>
        public ICommand PopImageCommand
        {
            get { return _popImageCommand; }
            set
            {
                if (Equals(_popImageCommand, value))
                {
                    return;
                }
                _popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }
        public ICommand ContinueCommand
        {
            get { return _continueCommand; }
            set
            {
                if (Equals(_continueCommand, value))
                {
                    return;
                }
                _continueCommand = value;
                RaisePropertyChanged(nameof(ContinueCommand));
            }
        }
        public ICommand BookmarkCommand
        {
            get { return _bookMarkCommand; }
            set
            {
                if (Equals(_bookMarkCommand, value))
                {
                    return;
                }
                _bookMarkCommand = value;
                RaisePropertyChanged(nameof(BookmarkCommand));
            }
        }
        public ICommand ViewMoreFeaturesCommand
        {
            get { return _viewMoreFeaturesCommand; }
            set
            {
                if (Equals(_viewMoreFeaturesCommand, value))
                {
                    return;
                }
                _viewMoreFeaturesCommand = value;
                RaisePropertyChanged(nameof(ViewMoreFeaturesCommand));
            }
        }
        public ICommand ViewAllReviewsCommand
        {
            get { return _viewAllReviewsCommand; }
            set
            {
                if (Equals(_viewAllReviewsCommand, value))
                {
                    return;
                }
                _viewAllReviewsCommand = value;
                RaisePropertyChanged(nameof(ViewAllReviewsCommand));
            }
        }
        public ICommand SelectDateCommand
        {
            get { return _selectDateCommand; }
            set
            {
                if (Equals(_selectDateCommand, value))
                {
                    return;
                }
                _selectDateCommand = value;
                RaisePropertyChanged(nameof(SelectDateCommand));
            }
        }
        public ICommand ViewAllImagesCommand
        {
            get { return _viewAllImagesCommand; }
            set
            {
                if (Equals(_viewAllImagesCommand, value))
                {
                    return;
                }
                _viewAllImagesCommand = value;
                RaisePropertyChanged(nameof(ViewAllImagesCommand));
            }
        }
        public ICommand HideOrShowSpecsCommand
        {
            get { return _hideOrShowSpecsCommand; }
            set
            {
                if (Equals(_hideOrShowSpecsCommand, value))
                {
                    return;
                }
                _hideOrShowSpecsCommand = value;
                RaisePropertyChanged(nameof(HideOrShowSpecsCommand));
            }
        }
        public ICommand RushCommand
        {
            get { return _rushCommand; }
            set
            {
                if (Equals(_rushCommand, value))
                {
                    return;
                }
                _rushCommand = value;
                RaisePropertyChanged(nameof(RushCommand));
            }
        }
        /// <summary>
        /// The pickup date is converted with ToUniversalTime in ContinueAsync, which treats a
        /// DateTime of Unspecified kind as local time.
        /// </summary>
        public DateTime PickupDate
        {
            get { return _pickupDate; }
            set
            {
                if (Equals(_pickupDate, value))
                {
                    return;
                }
                _pickupDate = value;
                RaisePropertyChanged(nameof(PickupDate));
            }
        }
        public DateTime DropOffDate
        {
            get { return _dropOffDate; }
            set
            {
                if (Equals(_dropOffDate, value))
                {
                    return;
                }
                _dropOffDate = value;
                RaisePropertyChanged(nameof(DropOffDate));
            }
        }
        public DateTime HostAvailableTimeFrom
        {
            get { return _HostAvailableTimeFrom; }
            set
            {
                if (Equals(_HostAvailableTimeFrom, value))
                {
                    return;
                }
                _HostAvailableTimeFrom = value;
                RaisePropertyChanged(nameof(HostAvailableTimeFrom));
            }
        }
        public DateTime HostAvailableTimeTo
        {
            get { return _HostAvailableTimeTo; }
            set
            {
                if (Equals(_HostAvailableTimeTo, value))
                {
                    return;
                }
                _HostAvailableTimeTo = value;
                RaisePropertyChanged(nameof(HostAvailableTimeTo));
            }
        }
        /// <summary>
        /// ContinueAsync needs both this flag and DropOffDateSet before it builds a rental request.
        /// Until then it sends the user to date selection.
        /// </summary>
        public bool PickupDateSet
        {
            get { return _pickupDateSet; }
            set
            {
                if (_pickupDateSet == value)
                {
                    return;
                }
                _pickupDateSet = value;
                RaisePropertyChanged(nameof(PickupDateSet));
            }
        }
        public bool DropOffDateSet
        {
            get { return _dropOffDateSet; }
            set
            {
                if (_dropOffDateSet == value)
                {
                    return;
                }
                _dropOffDateSet = value;
                RaisePropertyChanged(nameof(DropOffDateSet));
            }
        }
        public bool IsShowingCarSpecs
        {
            get { return _isShowingCarSpecs; }
            set
            {
                if (_isShowingCarSpecs == value)
                {
                    return;
                }
                _isShowingCarSpecs = value;
                RaisePropertyChanged(nameof(IsShowingCarSpecs));
            }
        }
        /// <summary>
        /// The text is inserted into the RushAsync message and parsed as a whole number of hours in
        /// ContinueAsync.
        /// </summary>
        public string RushBookingHour
        {
            get { return _rushBookingHour; }
            set
            {
                if (String.Equals(_rushBookingHour, value, StringComparison.Ordinal))
                {
                    return;
                }
                _rushBookingHour = value;
                RaisePropertyChanged(nameof(RushBookingHour));
            }
        }
        /// <summary>
        /// ObservableCollection compares by reference, so assigning a new collection always raises
        /// PropertyChanged, even when the contents match.
        /// </summary>
        public ObservableCollection<ReviewViewModel> FirstTwoReviews
        {
            get { return _firstTwoReviews; }
            set
            {
                if (Equals(FirstTwoReviews, value))
                {
                    return;
                }
                _firstTwoReviews = value;
                RaisePropertyChanged(nameof(FirstTwoReviews));
            }
        }
        public ObservableCollection<FeaturesViewModel> CarFeatures
        {
            get { return _carFeatures; }
            set
            {
                if (Equals(CarFeatures, value))
                {
                    return;
                }
                _carFeatures = value;
                RaisePropertyChanged(nameof(CarFeatures));
            }
        }
        /// <summary>
        /// LoadCarDetail reads Car.Id and changes this object's properties in place, so Init must
        /// have set a CarViewModel before the view appears.
        /// </summary>
        public CarViewModel Car
        {
            get { return _car; }
            set
            {
                if (Equals(_car, value))
                {
                    return;
                }
                _car = value;
                RaisePropertyChanged(nameof(Car));
            }
        }
        public ObservableCollection<CarImageViewModel> CarImagesUrlList
        {
            get { return _carImagesUrlList; }
            set
            {
                if (Equals(CarImagesUrlList, value))
                {
                    return;
                }
                _carImagesUrlList = value;
                RaisePropertyChanged(nameof(CarImagesUrlList));
            }
        }
        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (String.Equals(_imageUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _imageUrl = value;
                RaisePropertyChanged(nameof(ImageUrl));
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Any argument that is not a CarViewModel, null included, leaves Car as it was.
        /// </summary>
        public override void Init(object carModel)
        {
            var car = carModel as CarViewModel;
            if (car != null)
            {
                Car = car;
            }
        }
        /// <summary>
        /// Saved favourites, then car details, load only on the first appearance, because
        /// favourite status needs the saved list before it is computed in LoadCarDetail. The rush
        /// setting is retried on each appearance until a non-empty list arrives.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // IsFirstLoad is cleared before the awaits. A second appearance while loading is still
            // running therefore does not start another detail load.
            if (IsFirstLoad)
            {
                IsFirstLoad = false;

                // LoadCarDetail reads SavedFavouriteCar, so the saved cars are fetched first.
                await GetSavedCars();
                await LoadCarDetail();
            }
            // Rush settings are not tied to the first load. Each appearance retries until the
            // service returns a non-empty list.
            if (RushBookingSettings.Count == 0)
            {
                await GetRushBookingSetting();
            }
        }
        /// <summary>
        /// Looks up the setting whose Key is "RushBookingTime". If that key is missing or its value
        /// is null, RushBookingHour keeps its previous value.
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            // Clear empties the old list object, and the next line replaces the field with the
            // service result anyway.
            RushBookingSettings.Clear(); ;
            RushBookingSettings = await _sharedService.GetRushBookingSetting();
            if (RushBookingSettings.Count > 0)
            {
                var rushBookingTime = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime")?.Value;

                if (rushBookingTime != null)
                {
                    RushBookingHour = rushBookingTime;
                }
            }
        }
        /// <summary>
        /// Pushes the image popup directly onto the current page's navigation stack instead of
        /// going through CoreMethods.
        /// </summary>
        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Concatenating a null RushBookingHour yields an empty gap in the message rather than an
        /// exception.
        /// </summary>
        private async Task RushAsync()
        {
            await Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader, "Host possibly accept booking request that is within " + RushBookingHour + " hours before session start.\r\n\r\nNote: LorbeTra does not guarantee the successful of the booking.", "Ok");
        }
        /// <summary>
        /// The body contains no awaits, so it runs synchronously. The guard only skips the toggle
        /// if another guarded handler is still running.
        /// </summary>
        private async Task HideOrShowSpecsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            IsShowingCarSpecs = !IsShowingCarSpecs;

            IsPressEnabled = true;
        }
        /// <summary>
        /// Replaces the list outright rather than merging into it.
        /// </summary>
        private async Task GetSavedCars()
        {
            SavedFavouriteCar = await _userService.GetSavedFavouriteCar();
        }
        /// <summary>
        /// Never returns null. When location permission is denied, or when both the current and the
        /// last known lookups return null, it returns latitude 0 and longitude 0. The distance is
        /// then measured from that point rather than from the user.
        /// </summary>
        private async Task<Location> GetCurrentLocation()
        {
            Location loc = null;

            var hasGrantLocationPermission = await PermissionUtils.CustomizeLocationPermissionGrant();
            if (!hasGrantLocationPermission)
            {
                return new Location { Latitude = 0, Longitude = 0 };
            }
            loc = await Utils.GetCurrentLocation(_cancellationTokenSource);

            if (loc == null)
            {
                loc = await Utils.GetLastKnownLocation();
            }

            var lat = loc == null ? 0 : loc.Latitude;
            var lon = loc == null ? 0 : loc.Longitude;

            return new Location { Latitude = lat, Longitude = lon };
        }
        /// <summary>
        /// Shows a loading popup, gets the user's location, then fetches the car detail by Car.Id.
        /// If the service returns null, nothing on Car changes and only the popup is hidden.
        /// </summary>
        private async Task LoadCarDetail()
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            // CurrentPage must be a CarDetailsPage, because its description label is dereferenced
            // without a null check.
            var page = CurrentPage as CarDetailsPage;
            var desLabel = page._descLabel;

            var currentLoc = await GetCurrentLocation();

            var carDetailDTO = await _carService.GetCarDetail(Car.Id);
            if (carDetailDTO != null)
            {
                // The image and review lists are cleared before they are refilled, so a reload
                // does not add the same photos twice.
                Car.ImageUrlList.Clear();
                // The cover entry uses the first photo of type CoverPhoto. If no such photo
                // exists, ImageUrl is null, but the entry is still added at the front of the list.
                CarImageViewModel coverPhoto = new CarImageViewModel
                {
                    ImageUrl = carDetailDTO.Photos.FirstOrDefault(x => x.CarPhotoType == CarPhotoType.CoverPhoto)?.Url,
                    Type = CarPhotoType.CoverPhoto
                };

                // Example: server photos [Interior, Cover, Exterior] give photoUrlList [Cover,
                // Interior, Exterior], while Car.ImageUrlList keeps [Interior, Cover, Exterior].
                var photoUrlList = new List<CarImageViewModel>();
                photoUrlList.Add(coverPhoto);
                foreach (var photo in carDetailDTO.Photos)
                {
                    var carPhoto = new CarImageViewModel
                    {
                        ImageUrl = photo.Url,
                        Type = photo.CarPhotoType,
                    };

                    if (photo.CarPhotoType != CarPhotoType.CoverPhoto)
                    {
                        photoUrlList.Add(carPhoto);
                    }

                    // Every photo goes into Car.ImageUrlList, the cover included, in server order.
                    // This is the list that ViewAllImagesAsync passes on.
                    Car.ImageUrlList.Add(carPhoto);
                }

                Car.CoverImage = Car.ImageUrlList.FirstOrDefault(x => x.Type == CarPhotoType.CoverPhoto)?.ImageUrl;
                Car.OwnerName = carDetailDTO.OwnerInitialName;
                // "ic_round_profile" is used as a fallback image name when the owner has no
                // profile image URL.
                Car.OwnerImageUrl = string.IsNullOrEmpty(carDetailDTO.OwnerImageUrl) ? "ic_round_profile" : carDetailDTO.OwnerImageUrl;
                Car.Desc = carDetailDTO.Description;
                // A non-empty description without "<p>" is shown as plain text with word wrap. An
                // empty description, or one containing "<p>", keeps the label's existing text
                // settings. On Android its newlines are replaced with "<p></p>".
                if (!string.IsNullOrEmpty(Car.Desc) && !Car.Desc.Contains("<p>"))
                {
                    desLabel.TextType = TextType.Text;
                    desLabel.LineBreakMode = LineBreakMode.WordWrap;
                }
                else
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        Car.Desc = string.IsNullOrEmpty(Car.Desc) ? "" : Car.Desc.Replace("\n", "<p></p>");
                    }
                }
                Car.LocationAt = carDetailDTO.CurrentLocation;
                // Measures from the car's coordinates to the user's location, or to the 0,0 point
                // that GetCurrentLocation returns when no location is available.
                Car.Distance = Utils.CalculateDistance(carDetailDTO.Latitude,
                                                        carDetailDTO.Longitude,
                                                        currentLoc.Latitude,
                                                        currentLoc.Longitude);
                // FeeRate is later sent as PricePerHour in the rental request.
                Car.FeeRate = Utils.RoundUpPriceAmount(carDetailDTO.HourRate);
                Car.IsSelfDeliverOptionEnabled = carDetailDTO.IsSelfDeliverOptionEnabled;
                Car.IsRushHourBooking = carDetailDTO.IsRushHourBooking;
                Car.IsDaily = carDetailDTO.IsDaily;
                Car.Rating = carDetailDTO.Rating;

                if (Car.ImageUrlList != null)
                {
                    // ImageCount includes the cover photo. photoUrlList always holds at least the
                    // cover entry, so CarImagesUrlList is replaced on every load.
                    Car.ImageCount = Car.ImageUrlList.Count();
                    Car.FirstImageUrl = Car.ImageUrlList.FirstOrDefault(x => x.Type == CarPhotoType.CoverPhoto)?.ImageUrl;
                    if (photoUrlList.Count > 0)
                    {
                        CarImagesUrlList = new ObservableCollection<CarImageViewModel>(photoUrlList);
                    }
                }

                // Reviews are rebuilt from the detail response. Each one without a profile image
                // falls back to "ic_round_profile".
                Car.Reviews.Clear();
                foreach (var review in carDetailDTO.Reviews)
                {
                    ReviewViewModel reviewViewModel = new ReviewViewModel
                    {
                        Review = review.Review,
                        ReviewedBy = review.Username,
                        Rate = review.Rating,
                        ReviewedAt = review.CreatedAt,
                        DisplayImage = (string.IsNullOrEmpty(review.ProfileImageUrl)) ? "ic_round_profile" : review.ProfileImageUrl,
                    };

                    Car.Reviews.Add(reviewViewModel);
                }
                Car.AccepteanceRate = carDetailDTO.AcceptanceRate;
                // The car counts as a favourite when any saved car has the same CarId. This
                // depends on GetSavedCars having run first.
                Car.IsFavorite = SavedFavouriteCar.FirstOrDefault(x => x.CarId == Car.Id) != null;
                Car.TotalTrips = carDetailDTO.TotalRent;
                Car.CarSeaterType = carDetailDTO.SeaterType;
                Car.CarDriveTrainType = carDetailDTO.WheelDriveType;
                Car.CarTransmissionType = carDetailDTO.Transmission;
                Car.CarFuelType = carDetailDTO.PetroType;
                Car.CarNumberPlate = carDetailDTO.PlateNumber;
                Car.CarLatitude = carDetailDTO.Latitude;
                Car.CarLongitude = carDetailDTO.Longitude;
                // The collection is cleared first and replaced only when specs exist. A car with
                // no specs therefore ends up with an empty feature list.
                CarFeatures.Clear();
                var featuresList = new List<FeaturesViewModel>();
                foreach (var spec in carDetailDTO.Specs)
                {
                    FeaturesViewModel feature = new FeaturesViewModel
                    {
                        Name = spec,
                        ImageUrl = GetFaetureImage(spec),
                    };
                    featuresList.Add(feature);
                }
                {
                    if (featuresList.Count > 0)
                    {
                        CarFeatures = new ObservableCollection<FeaturesViewModel>(featuresList);
                    }
                }
                // ReviewCount is updated only when reviews exist, so with none it keeps its
                // earlier value. Example: reviews dated on days 1, 5 and 3 put the day 5 and day 3
                // reviews into FirstTwoReviews.
                if (Car.Reviews.Count > 0)
                {
                    //review count
                    Car.ReviewCount = Car.Reviews.Count;
                    FirstTwoReviews = new ObservableCollection<ReviewViewModel>(
                        Car.Reviews.OrderByDescending(x => x.ReviewedAt).Take(2).ToList());
                }
            }
            // The popup is hidden whether or not the detail was found.
            await PopupUtils.HideLoadingPopupAsync();
        }
        /// <summary>
        /// Matching is case-insensitive through ToLower, so "Bluetooth" returns "ic_bluetooth". Any
        /// unknown name returns an empty string. The name must be non-null.
        /// </summary>
        private string GetFaetureImage(string name)
        {
            switch (name.ToLower())
            {
                case "bluetooth":
                    return "ic_bluetooth";
                case "aux":
                    return "ic_aux";
                case "navigator":
                    return "ic_navigator";
                case "child seat":
                    return "ic_childseat";
                case "pet friendly":
                    return "ic_petfriendly";
                case "allow smoking":
                    return "ic_allowsmoking";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Passes Car.ImageUrlList, the cover photo included, rather than CarImagesUrlList.
        /// </summary>
        private async Task ViewAllImagesAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<MorePicturesPageModel>(Car.ImageUrlList);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes every review to the review list page, not just the two in FirstTwoReviews.
        /// </summary>
        private async Task ViewAllReviewsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<MoreReviewPageModel>(Car.Reviews);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes the same feature collection that the detail page binds to.
        /// </summary>
        private async Task ViewMoreFeaturesAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<MoreFeaturesPageModel>(CarFeatures);

            IsPressEnabled = true;
        }

        /// <summary>
        /// The flag is flipped before the service call, and the new value picks the call: true
        /// saves the favourite and false deletes it.
        /// </summary>
        private async Task BookmarkAsync()
        {
            Car.IsFavorite = !Car.IsFavorite;
            if (Car.IsFavorite)
            {
                await _userService.SaveFavouriteCar(Car.Id);
            }
            else
            {
                await _userService.DeleteFavouriteCar(Car.Id);
            }
        }
        /// <summary>
        /// The chosen dates return through ReverseInit when the date page closes with a
        /// SelectPeriodViewModel.
        /// </summary>
        private async Task SelectDateAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<SelectBookingDatePageModel>(Car);

            IsPressEnabled = true;
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that fails shows its message, may
        /// open a page, restores IsPressEnabled and returns. Only a request that passes every check
        /// reaches BookingRequirementPageModel.
        /// </summary>
        private async Task ContinueAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var username = await _securityTokenDataStore.GetUsername();

            // An empty or missing stored username stops the flow with a login alert before any
            // service call is made.
            if (string.IsNullOrEmpty(username))
            {
                Utils.ShowAlert(LorbeTra.Mobile.Resources.Language.AppResources.Alert, LorbeTra.Mobile.Resources.Language.AppResources.PleaseLoginToContinue);
                IsPressEnabled = true;
                return;
            }
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            _profile = await _authService.GetUserProfile();
            await PopupUtils.HideLoadingPopupAsync();
            // A null profile counts the same as an unverified one, and the user is sent to
            // VerifyInfoPageModel.
            if (_profile?.IsVerified != true)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.PleaseCompleteKYCToProceed, "Ok");

                await CoreMethods.PushPageModel<VerifyInfoPageModel>(true, false);
                IsPressEnabled = true;
                return;
            }

            // Any outstanding payment sends the user to the payment methods page instead of
            // booking.
            var hasOutstandingPayments = await GetOutstandingPaymentsAsync();
            if (hasOutstandingPayments == true)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.ClearOutstandingPayment, "Ok", false);
                await CoreMethods.PushPageModel<PaymentMethodsPageModel>(true);
                IsPressEnabled = true;
                return;
            }

            var hasLicenseExpired = await CheckLicenseExpiredAsync();
            if (hasLicenseExpired == true)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.UploadAgainLicense, "Ok", false);
                await CoreMethods.PushPageModel<MainProfilePageModel>(true);
                IsPressEnabled = true;
                return;
            }

            // If either date is missing, the user is sent back to date selection instead of seeing
            // an error.
            if (!PickupDateSet || !DropOffDateSet)
            {
                await CoreMethods.PushPageModel<SelectBookingDatePageModel>(Car);
                IsPressEnabled = true;
                return;
            }

            // 720 minutes is 12 hours. Example: pickup at 10:00 and drop-off at 20:00 gives 600
            // minutes, so a daily car is rejected.
            var distance = DropOffDate.ToUniversalTime() - PickupDate.ToUniversalTime();
            var days = TimeSpan.FromMinutes(720);
            if (distance.TotalMinutes < days.TotalMinutes && Car.IsDaily)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.DailyBookingFail, "OK", false);
                IsPressEnabled = true;
                return;
            }

            //display Rush hour booking popup when booking is within the rush booking hours.
            double resultTry;
            // RushBookingHour must parse as a double and then as an int. A value like "2.5" passes
            // the first parse but fails the second, so the rush check is skipped.
            if (double.TryParse(RushBookingHour, out resultTry))
            {
                var diff = PickupDate.ToUniversalTime() - DateTime.Now.ToUniversalTime();
                if (int.TryParse(RushBookingHour, out int hour))
                {
                    TimeSpan rushHours = TimeSpan.FromMinutes(hour * 60);
                    // Example: with RushBookingHour "3" and pickup two hours from now, diff is 120
                    // minutes, which is under 180. A car that is neither rush-enabled nor daily is
                    // then blocked.
                    if (diff.TotalMinutes < rushHours.TotalMinutes && !Car.IsRushHourBooking && !Car.IsDaily)
                    {
                        // The suggested start time is now plus the rush hours, formatted as
                        // day/month/year with a 24-hour clock.
                        var nextAvailableTime = DateTime.Now.AddMinutes(rushHours.TotalMinutes);
                        var nextTime = nextAvailableTime.ToString("dd/MM/yyyy HH:mm:ss");

                        var message = "Oh oh! Host is not prepared for RUSH booking.\r\n\r\nIf you insist, start your rental at " + nextTime + " onwards.\r\n\r\nOr please proceed to book other cars with RUSH tagging.\r\n"; ;
                        await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, message, "OK", false);
                        IsPressEnabled = true;
                        return;
                    }
                }
            }

            // Both booking times are sent as UTC, while the host availability times are passed
            // through as ReverseInit stored them.
            var data = new AddCarRentalRequestDTO
            {
                CarId = Car.Id,
                StartTime = PickupDate.ToUniversalTime(),
                EndTime = DropOffDate.ToUniversalTime(),
                PricePerHour = Car.FeeRate,
                CarAddress = Car.LocationAt,
                CarDisplayName = Car.DisplayName,
                PlateNumber = Car.CarNumberPlate,
                CarLocation = new LocationDTO { Latitude = Car.CarLatitude, Longitude = Car.CarLongitude },
                CarCoverPhotoUrl = Car.CoverImage,
                OwnerInitialName = Car.OwnerName,
                OwnerProfileImageUrl = Car.OwnerImageUrl,
                IsCarSelfDeliverOptionEnabled = Car.IsSelfDeliverOptionEnabled,
                HostAvailableTimeFrom = HostAvailableTimeFrom,
                HostAvailableTimeTo = HostAvailableTimeTo,
            };
            await CoreMethods.PushPageModel<BookingRequirementPageModel>(data);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Returns true when the outstanding list has at least one entry.
        /// </summary>
        private async Task<bool> GetOutstandingPaymentsAsync()
        {
            var balanceOutstandings = await _paymentService.GetOutstandingList();

            if (balanceOutstandings.Count > 0)
            {
                return true;
            }

            return false;
        }

        private async Task<bool> CheckLicenseExpiredAsync()
        {
            var licenseExpired = await _userService.CheckLicenseExpired();

            return licenseExpired;
        }

        /// <summary>
        /// A date equal to DateTime.MinValue means it was not picked, and its flag is left alone.
        /// The flags only move to true here. The host window is copied whatever the dates are.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            var data = returnedData as SelectPeriodViewModel;
            if (data != null)
            {
                PickupDate = data.PickupDate;
                if (PickupDate != DateTime.MinValue)
                {
                    PickupDateSet = true;
                }
                DropOffDate = data.DropOffDate;
                if (DropOffDate != DateTime.MinValue)
                {
                    DropOffDateSet = true;
                }
                HostAvailableTimeFrom = data.HostAvailableTimeFrom;
                HostAvailableTimeTo = data.HostAvailableTimeTo;
            }
        }
        #endregion
    }
}
