/*
 * Runs the home screen, which shows either a renter layout or an owner layout and switches between
 * them through IsRenter. The renter layout has ads, categories, promos, nearby cars, airports, a
 * trip count and the current booking. The owner layout has owner ads, owner cars, the earliest
 * pending request and the upcoming, ongoing and completed rentals. ViewIsAppearing checks the app
 * version, reads the location and the rush setting, and loads the active layout on first
 * appearance only. Loaders map service DTOs into view models, swap in new bound collections and
 * set a State per section. Tap handlers share the IsPressEnabled gate and pick their target page
 * from car or rental status.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Announcement;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Announcement;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.PageModel.OwnerDelivery;
using LorbeTra.Mobile.PageModel.OwnerEarning;
using LorbeTra.Mobile.PageModel.Rental;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.ViewModel.Announcement;
using LorbeTra.Mobile.ViewModel.Bookings;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Voucher;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.PageModel.GuestPickup;
using LorbeTra.Mobile.DTO.Voucher;
using Xamarin.Forms.GoogleMaps;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.Page.General;
using Microsoft.AppCenter.Crashes;

namespace LorbeTra.Mobile.PageModel.General
{
    /// <summary>
    /// HomePage is the view for this page model. SwitchToRenterAsync and SwitchToOwnerAsync cast
    /// CurrentPage to HomePage and animate its named elements, so both need that page to be the
    /// current one.
    /// </summary>
    public class HomePageModel : BasePageModel
    {
        /// <summary>
        /// All ten services come in through the constructor and are never replaced.
        /// _carOwnerService feeds the owner car list and both rental-job queries. _renterService
        /// feeds nearby cars, the trip count and the current booking.
        /// </summary>
        private readonly IAnnouncementService _announcementService;
        private readonly IVoucherService _voucherService;
        private readonly IRenterService _renterService;
        private readonly ICarOwnerService _carOwnerService;
        private readonly IUserService _userService;
        private readonly ICarService _carService;
        private readonly ISharedService _sharedService;
        private readonly IAuthService _authService;
        private readonly IPickupReturnService _pickupReturnService;
        /// <summary>
        /// Only SwitchRenterOwnerAsync reads this store. An empty stored username stops the role
        /// switch and shows a login alert instead.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// GainLocationPermission fills this on each appearance. It stays null when permission is
        /// not granted, or when neither a current nor a last known fix exists. GetNearbyCarsAsync
        /// then falls back to 0,0, and ViewAllNearbyCarAsync shows an alert instead of navigating.
        /// </summary>
        private Location _currentLocation;

        /// <summary>
        /// Created once with the page model and passed to every GetCurrentLocation call made by
        /// GainLocationPermission.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Every bindable property in this class follows one pattern. The setter returns early when
        /// the new value equals the current one; otherwise it stores the value and raises
        /// PropertyChanged with the name as a string literal. If a property is renamed, that
        /// literal must change too, or its bindings stop refreshing.
        /// </summary>
        private ICommand _switchRenterOwnerCommand;
        /// <summary>
        /// Gets or sets the switch renter owner command.
        /// </summary>
        /// <value>The switch renter owner command.</value>
        public ICommand SwitchRenterOwnerCommand
        {
            get => _switchRenterOwnerCommand;

            set
            {
                if (object.Equals(_switchRenterOwnerCommand, value))
                    return;

                _switchRenterOwnerCommand = value;
                RaisePropertyChanged("SwitchRenterOwnerCommand");
            }
        }

        private ICommand _initiateRenterLayoutCommand;
        /// <summary>
        /// Gets or sets the switch renter layout command.
        /// </summary>
        /// <value>The switch renter layout command.</value>
        public ICommand InitiateRenterLayoutCommand
        {
            get => _initiateRenterLayoutCommand;

            set
            {
                if (object.Equals(_initiateRenterLayoutCommand, value))
                    return;

                _initiateRenterLayoutCommand = value;
                RaisePropertyChanged("InitiateRenterLayoutCommand");
            }
        }

        private ICommand _goNotificationPageCommand;
        /// <summary>
        /// Gets or sets the GoNotificationPageCommand (renter)
        /// </summary>
        /// <value>The go notification page command.</value>
        public ICommand GoNotificationPageCommand
        {
            get => _goNotificationPageCommand;

            set
            {
                if (object.Equals(_goNotificationPageCommand, value))
                    return;

                _goNotificationPageCommand = value;
                RaisePropertyChanged("GoNotificationPageCommand");
            }
        }

        /// <summary>
        /// Starts as the name of a bundled image. UpdateProfilePictureAsync replaces it only when
        /// the fetched profile has a non-empty PhotoUrl, so a profile without a photo keeps this
        /// image.
        /// </summary>
        private string _profilePictureUrl = "ic_round_profile";
        /// <summary>
        /// Gets or sets the profile picture URL.
        /// </summary>
        /// <value>The profile picture URL.</value>
        public string ProfilePictureUrl
        {
            get => _profilePictureUrl;

            set
            {
                if (string.Equals(_profilePictureUrl, value, StringComparison.Ordinal))
                    return;

                _profilePictureUrl = value;
                RaisePropertyChanged("ProfilePictureUrl");
            }
        }

        /// <summary>
        /// Filled by GetRushBookingSetting from the RushBookingTime setting and interpolated into
        /// the dialog text in RushAsync. Until a non-null value arrives it is null, which
        /// interpolates as an empty string.
        /// </summary>
        private string _rushBookingHour;
        /// <summary>
        /// Gets or sets the rush booking hour. (show in rush dialog)
        /// </summary>
        /// <value>The rush booking hour.</value>
        public string RushBookingHour
        {
            get => _rushBookingHour;

            set
            {
                if (string.Equals(_rushBookingHour, value, StringComparison.Ordinal))
                    return;

                _rushBookingHour = value;
                RaisePropertyChanged("RushBookingHour");
            }
        }

        private ICommand _goAdsDetailsPageCommand;
        /// <summary>
        /// Gets or sets the GoAdsDetailsPageCommand.
        /// </summary>
        /// <value>The go ads details page command.</value>
        public ICommand GoAdsDetailsPageCommand
        {
            get => _goAdsDetailsPageCommand;

            set
            {
                if (object.Equals(_goAdsDetailsPageCommand, value))
                    return;

                _goAdsDetailsPageCommand = value;
                RaisePropertyChanged("GoAdsDetailsPageCommand");
            }
        }

        private ICommand _bookmarkCommand;
        /// <summary>
        /// Gets or sets the bookmark command.
        /// </summary>
        /// <value>The bookmark command.</value>
        public ICommand BookmarkCommand
        {
            get => _bookmarkCommand;

            set
            {
                if (object.Equals(_bookmarkCommand, value))
                    return;

                _bookmarkCommand = value;
                RaisePropertyChanged("BookmarkCommand");
            }
        }

        private ICommand _rushCommand;
        /// <summary>
        /// Gets or sets the rush command.
        /// </summary>
        /// <value>The rush command.</value>
        public ICommand RushCommand
        {
            get => _rushCommand;

            set
            {
                if (object.Equals(_rushCommand, value))
                    return;

                _rushCommand = value;
                RaisePropertyChanged("RushCommand");
            }
        }

        private ICommand _goFilterPageCommand;
        /// <summary>
        /// Gets or sets the GoFilterPageCommand
        /// </summary>
        /// <value>The go filter page command.</value>
        public ICommand GoFilterPageCommand
        {
            get => _goFilterPageCommand;

            set
            {
                if (object.Equals(_goFilterPageCommand, value))
                    return;

                _goFilterPageCommand = value;
                RaisePropertyChanged("GoFilterPageCommand");
            }
        }

        private ICommand _goCarDetailsPageCommand;
        /// <summary>
        /// Gets or sets the GoCarDetailsPageCommand.
        /// </summary>
        /// <value>The go car details page command.</value>
        public ICommand GoCarDetailsPageCommand
        {
            get => _goCarDetailsPageCommand;

            set
            {
                if (object.Equals(_goCarDetailsPageCommand, value))
                    return;

                _goCarDetailsPageCommand = value;
                RaisePropertyChanged("GoCarDetailsPageCommand");
            }
        }

        private ICommand _goTripCommand;
        /// <summary>
        /// Gets or sets the GoTripCommand.
        /// </summary>
        /// <value>The go trip command.</value>
        public ICommand GoTripCommand
        {
            get => _goTripCommand;

            set
            {
                if (object.Equals(_goTripCommand, value))
                    return;

                _goTripCommand = value;
                RaisePropertyChanged("GoTripCommand");
            }
        }

        private ICommand _goMapCommand;
        /// <summary>
        /// Gets or sets the GoMapCommand.
        /// </summary>
        /// <value>The go map command.</value>
        public ICommand GoMapCommand
        {
            get => _goMapCommand;

            set
            {
                if (object.Equals(_goMapCommand, value))
                    return;

                _goMapCommand = value;
                RaisePropertyChanged("GoMapCommand");
            }
        }

        private ICommand _goMainProfilePageCommand;
        /// <summary>
        /// Gets or sets the GoMainProfilePageCommand.
        /// </summary>
        /// <value>The go main profile page command.</value>
        public ICommand GoMainProfilePageCommand
        {
            get => _goMainProfilePageCommand;

            set
            {
                if (object.Equals(_goMainProfilePageCommand, value))
                    return;

                _goMainProfilePageCommand = value;
                RaisePropertyChanged("GoMainProfilePageCommand");
            }
        }

        private ICommand _viewAllNearbyCarCommand;
        /// <summary>
        /// Gets or sets the view all nearby car command.
        /// </summary>
        /// <value>The view all nearby car command.</value>
        public ICommand ViewAllNearbyCarCommand
        {
            get => _viewAllNearbyCarCommand;

            set
            {
                if (object.Equals(_viewAllNearbyCarCommand, value))
                    return;

                _viewAllNearbyCarCommand = value;
                RaisePropertyChanged("ViewAllNearbyCarCommand");
            }
        }

        private ICommand _clickPromoCommand;
        /// <summary>
        /// Gets or sets the click promo command.
        /// </summary>
        /// <value>The click promo command.</value>
        public ICommand ClickPromoCommand
        {
            get => _clickPromoCommand;

            set
            {
                if (object.Equals(_clickPromoCommand, value))
                    return;

                _clickPromoCommand = value;
                RaisePropertyChanged("ClickPromoCommand");
            }
        }

        private ICommand _selectCurrentBookingCommand;
        /// <summary>
        /// Gets or sets the SelectCurrentBookingCommand
        /// </summary>
        /// <value>The select current booking command.</value>
        public ICommand SelectCurrentBookingCommand
        {
            get => _selectCurrentBookingCommand;

            set
            {
                if (object.Equals(_selectCurrentBookingCommand, value))
                    return;

                _selectCurrentBookingCommand = value;
                RaisePropertyChanged("SelectCurrentBookingCommand");
            }
        }

        private ICommand _getTripsCountCommand;
        /// <summary>
        /// Gets or sets the GetTripCountCommand.
        /// </summary>
        /// <value>The get trips count command.</value>
        public ICommand GetTripsCountCommand
        {
            get => _getTripsCountCommand;

            set
            {
                if (object.Equals(_getTripsCountCommand, value))
                    return;

                _getTripsCountCommand = value;
                RaisePropertyChanged("GetTripsCountCommand");
            }
        }

        /// <summary>
        /// ObservableCollection does not override Equals, so object.Equals here compares
        /// references. The loaders always assign a freshly built collection, so each reload raises
        /// a notification and the view rebinds to the new instance.
        /// </summary>
        private ObservableCollection<AnnouncementViewModel> _ads = new ObservableCollection<AnnouncementViewModel>();
        /// <summary>
        /// Gets or sets the ads.
        /// </summary>
        /// <value>The ads.</value>
        public ObservableCollection<AnnouncementViewModel> Ads
        {
            get => _ads;

            set
            {
                if (object.Equals(_ads, value))
                    return;

                _ads = value;
                RaisePropertyChanged("Ads");
            }
        }

        private ObservableCollection<CarViewModel> _nearbyCars = new ObservableCollection<CarViewModel>();
        /// <summary>
        /// Gets or sets the nearby cars.
        /// </summary>
        /// <value>The nearby cars.</value>
        public ObservableCollection<CarViewModel> NearbyCars
        {
            get => _nearbyCars;

            set
            {
                if (object.Equals(_nearbyCars, value))
                    return;

                _nearbyCars = value;
                RaisePropertyChanged("NearbyCars");
            }
        }

        private ObservableCollection<PromoViewModel> _promos = new ObservableCollection<PromoViewModel>();
        /// <summary>
        /// Gets or sets the promos.
        /// </summary>
        /// <value>The promos.</value>
        public ObservableCollection<PromoViewModel> Promos
        {
            get => _promos;

            set
            {
                if (object.Equals(_promos, value))
                    return;

                _promos = value;
                RaisePropertyChanged("Promos");
            }
        }

        private ObservableCollection<AirportViewModel> _airports = new ObservableCollection<AirportViewModel>();
        /// <summary>
        /// Gets or sets the airports.
        /// </summary>
        /// <value>The airports.</value>
        public ObservableCollection<AirportViewModel> Airports
        {
            get => _airports;

            set
            {
                if (object.Equals(_airports, value))
                    return;

                _airports = value;
                RaisePropertyChanged("Airports");
            }
        }

        private ObservableCollection<CategoryViewModel> _categories = new ObservableCollection<CategoryViewModel>();
        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public ObservableCollection<CategoryViewModel> Categories
        {
            get => _categories;

            set
            {
                if (object.Equals(_categories, value))
                    return;

                _categories = value;
                RaisePropertyChanged("Categories");
            }
        }

        /// <summary>
        /// Set by SetHeightAndWidth on every appearance to one third of the screen height in
        /// device-independent units.
        /// </summary>
        private double _nearbyCarHeight;
        /// <summary>
        /// Gets or sets the height of the nearby car.
        /// </summary>
        /// <value>The height of the nearby car.</value>
        public double NearbyCarHeight
        {
            get => _nearbyCarHeight;

            set
            {
                if (_nearbyCarHeight == value)
                    return;

                _nearbyCarHeight = value;
                RaisePropertyChanged("NearbyCarHeight");
            }
        }

        /// <summary>
        /// Holds the renter's current booking as loaded by GetBookingDetailAsync, or null when the
        /// service returns none. SelectCurrentBookingAsync reads its CarRentalRequestId and pickup
        /// settings, so it relies on this being non-null when tapped.
        /// </summary>
        private TripViewModel _booking;
        /// <summary>
        /// Gets or sets the booking. (renter)
        /// </summary>
        /// <value>The booking.</value>
        public TripViewModel Booking
        {
            get => _booking;

            set
            {
                if (object.Equals(_booking, value))
                    return;

                _booking = value;
                RaisePropertyChanged("Booking");
            }
        }

        /// <summary>
        /// Set by GetTripsCountAsync to the number of renter trips that are Pending or Accepted.
        /// </summary>
        private int _tripCount;
        /// <summary>
        /// Gets or sets the trip count.
        /// </summary>
        /// <value>The trip count.</value>
        public int TripCount
        {
            get => _tripCount;

            set
            {
                if (_tripCount == value)
                    return;

                _tripCount = value;
                RaisePropertyChanged("TripCount");
            }
        }

        /// <summary>
        /// Derived from TripCount in GetTripsCountAsync: true exactly when the count is above zero.
        /// </summary>
        private bool _hasTrip;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:LorbeTra.Mobile.PageModel.General.HomePageModel"/> has trip.
        /// </summary>
        /// <value><c>true</c> if has trip; otherwise, <c>false</c>.</value>
        public bool HasTrip
        {
            get => _hasTrip;

            set
            {
                if (_hasTrip == value)
                    return;

                _hasTrip = value;
                RaisePropertyChanged("HasTrip");
            }
        }

        /// <summary>
        /// The State properties drive each section's placeholder. SetRenterLoading or
        /// SetOwnerLoading first sets State.Loading, then each loader ends at State.Empty when its
        /// collection has no items or State.None when it has some.
        /// </summary>
        private State _renterAdsState;
        public State RenterAdsState
        {
            get => _renterAdsState;

            set
            {
                if (_renterAdsState == value)
                    return;

                _renterAdsState = value;
                RaisePropertyChanged("RenterAdsState");
            }
        }

        private State _renterNearbyCarState;
        public State RenterNearbyCarState
        {
            get => _renterNearbyCarState;

            set
            {
                if (_renterNearbyCarState == value)
                    return;

                _renterNearbyCarState = value;
                RaisePropertyChanged("RenterNearbyCarState");
            }
        }

        private State _promoState;
        public State PromoState
        {
            get => _promoState;

            set
            {
                if (_promoState == value)
                    return;

                _promoState = value;
                RaisePropertyChanged("PromoState");
            }
        }

        private State _airportState;
        public State AirportState
        {
            get => _airportState;

            set
            {
                if (_airportState == value)
                    return;

                _airportState = value;
                RaisePropertyChanged("AirportState");
            }
        }

        private ICommand _goRentalRequestDetailsCommand;
        /// <summary>
        /// Gets or sets the go rental request details command.
        /// </summary>
        /// <value>The go rental request details command.</value>
        public ICommand GoRentalRequestDetailsCommand
        {
            get => _goRentalRequestDetailsCommand;

            set
            {
                if (object.Equals(_goRentalRequestDetailsCommand, value))
                    return;

                _goRentalRequestDetailsCommand = value;
                RaisePropertyChanged("GoRentalRequestDetailsCommand");
            }
        }

        private ICommand _goEarningCommand;
        /// <summary>
        /// Gets or sets the go earning command.
        /// </summary>
        /// <value>The go earning command.</value>
        public ICommand GoEarningCommand
        {
            get => _goEarningCommand;

            set
            {
                if (object.Equals(_goEarningCommand, value))
                    return;

                _goEarningCommand = value;
                RaisePropertyChanged("GoEarningCommand");
            }
        }

        private ICommand _goCarListPageCommand;
        /// <summary>
        /// Gets or sets the go car list page command.
        /// </summary>
        /// <value>The go car list page command.</value>
        public ICommand GoCarListPageCommand
        {
            get => _goCarListPageCommand;

            set
            {
                if (object.Equals(_goCarListPageCommand, value))
                    return;

                _goCarListPageCommand = value;
                RaisePropertyChanged("GoCarListPageCommand");
            }
        }

        private ICommand _viewAllRequestCommand;
        /// <summary>
        /// Gets or sets the view all request command.
        /// </summary>
        /// <value>The view all request command.</value>
        public ICommand ViewAllRequestCommand
        {
            get => _viewAllRequestCommand;

            set
            {
                if (object.Equals(_viewAllRequestCommand, value))
                    return;

                _viewAllRequestCommand = value;
                RaisePropertyChanged("ViewAllRequestCommand");
            }
        }

        private ICommand _selectOwnerCarCommand;
        /// <summary>
        /// Gets or sets the select owner car command.
        /// </summary>
        /// <value>The select owner car command.</value>
        public ICommand SelectOwnerCarCommand
        {
            get => _selectOwnerCarCommand;

            set
            {
                if (object.Equals(_selectOwnerCarCommand, value))
                    return;

                _selectOwnerCarCommand = value;
                RaisePropertyChanged("SelectOwnerCarCommand");
            }
        }

        private ICommand _selectOnGoingListCommand;
        /// <summary>
        /// Gets or sets the select on going list command.
        /// </summary>
        /// <value>The select on going list command.</value>
        public ICommand SelectOnGoingListCommand
        {
            get => _selectOnGoingListCommand;

            set
            {
                if (object.Equals(_selectOnGoingListCommand, value))
                    return;

                _selectOnGoingListCommand = value;
                RaisePropertyChanged("SelectOnGoingListCommand");
            }
        }

        private ICommand _selectUpcomingListCommand;
        /// <summary>
        /// Gets or sets the select upcoming list command.
        /// </summary>
        /// <value>The select upcoming list command.</value>
        public ICommand SelectUpcomingListCommand
        {
            get => _selectUpcomingListCommand;

            set
            {
                if (object.Equals(_selectUpcomingListCommand, value))
                    return;

                _selectUpcomingListCommand = value;
                RaisePropertyChanged("SelectUpcomingListCommand");
            }
        }

        private ICommand _selectCompletedListCommand;
        /// <summary>
        /// Gets or sets the select completed list command.
        /// </summary>
        /// <value>The select completed list command.</value>
        public ICommand SelectCompletedListCommand
        {
            get => _selectCompletedListCommand;

            set
            {
                if (object.Equals(_selectCompletedListCommand, value))
                    return;

                _selectCompletedListCommand = value;
                RaisePropertyChanged("SelectCompletedListCommand");
            }
        }

        private ICommand _goAddCarPageCommand;
        /// <summary>
        /// Gets or sets the go add car page command.
        /// </summary>
        /// <value>The go add car page command.</value>
        public ICommand GoAddCarPageCommand
        {
            get => _goAddCarPageCommand;

            set
            {
                if (object.Equals(_goAddCarPageCommand, value))
                    return;

                _goAddCarPageCommand = value;
                RaisePropertyChanged("GoAddCarPageCommand");
            }
        }

        private ICommand _getOwnerCarsCommand;
        /// <summary>
        /// Gets or sets the get owner cars command.
        /// </summary>
        /// <value>The get owner cars command.</value>
        public ICommand GetOwnerCarsCommand
        {
            get => _getOwnerCarsCommand;

            set
            {
                if (object.Equals(_getOwnerCarsCommand, value))
                    return;

                _getOwnerCarsCommand = value;
                RaisePropertyChanged("GetOwnerCarsCommand");
            }
        }

        private ObservableCollection<AnnouncementViewModel> _ownerAds = new ObservableCollection<AnnouncementViewModel>();
        /// <summary>
        /// Gets or sets the owner ads.
        /// </summary>
        /// <value>The owner ads.</value>
        public ObservableCollection<AnnouncementViewModel> OwnerAds
        {
            get => _ownerAds;

            set
            {
                if (object.Equals(_ownerAds, value))
                    return;

                _ownerAds = value;
                RaisePropertyChanged("OwnerAds");
            }
        }

        private ICommand _viewAllRentalsCommand;
        /// <summary>
        /// Gets or sets the view all rentals command.
        /// </summary>
        /// <value>The view all rentals command.</value>
        public ICommand ViewAllRentalsCommand
        {
            get => _viewAllRentalsCommand;

            set
            {
                if (object.Equals(_viewAllRentalsCommand, value))
                    return;

                _viewAllRentalsCommand = value;
                RaisePropertyChanged("ViewAllRentalsCommand");
            }
        }

        private ICommand _getLatestBookingRequestCommand;
        /// <summary>
        /// Gets or sets the get latest booking request command.
        /// </summary>
        /// <value>The get latest booking request command.</value>
        public ICommand GetLatestBookingRequestCommand
        {
            get => _getLatestBookingRequestCommand;

            set
            {
                if (object.Equals(_getLatestBookingRequestCommand, value))
                    return;

                _getLatestBookingRequestCommand = value;
                RaisePropertyChanged("GetLatestBookingRequestCommand");
            }
        }

        private ObservableCollection<CarViewModel> _ownerCars = new ObservableCollection<CarViewModel>();
        /// <summary>
        /// Gets or sets the owner cars.
        /// </summary>
        /// <value>The owner cars.</value>
        public ObservableCollection<CarViewModel> OwnerCars
        {
            get => _ownerCars;

            set
            {
                if (object.Equals(_ownerCars, value))
                    return;

                _ownerCars = value;
                RaisePropertyChanged("OwnerCars");
            }
        }

        private ObservableCollection<TripViewModel> _onGoingBookings = new ObservableCollection<TripViewModel>();
        /// <summary>
        /// Gets or sets the on going bookings.
        /// </summary>
        /// <value>The on going bookings.</value>
        public ObservableCollection<TripViewModel> OnGoingBookings
        {
            get => _onGoingBookings;

            set
            {
                if (object.Equals(_onGoingBookings, value))
                    return;

                _onGoingBookings = value;
                RaisePropertyChanged("OnGoingBookings");
            }
        }

        private ObservableCollection<TripViewModel> _upcomingBookings = new ObservableCollection<TripViewModel>();
        /// <summary>
        /// Gets or sets the upcoming bookings.
        /// </summary>
        /// <value>The upcoming bookings.</value>
        public ObservableCollection<TripViewModel> UpcomingBookings
        {
            get => _upcomingBookings;

            set
            {
                if (object.Equals(_upcomingBookings, value))
                    return;

                _upcomingBookings = value;
                RaisePropertyChanged("UpcomingBookings");
            }
        }

        private ObservableCollection<TripViewModel> _completedBookings = new ObservableCollection<TripViewModel>();
        /// <summary>
        /// Gets or sets the completed bookings.
        /// </summary>
        /// <value>The completed bookings.</value>
        public ObservableCollection<TripViewModel> CompletedBookings
        {
            get => _completedBookings;

            set
            {
                if (object.Equals(_completedBookings, value))
                    return;

                _completedBookings = value;
                RaisePropertyChanged("CompletedBookings");
            }
        }

        /// <summary>
        /// Set by GetLatestBookingRequestAsync to the pending request with the earliest StartTime,
        /// or left null when there is none. GoRentalRequestDetailsAsync passes it to the details
        /// page.
        /// </summary>
        private TripViewModel _latestBookingRequest;
        /// <summary>
        /// Gets or sets the latest booking request.
        /// </summary>
        /// <value>The latest booking request.</value>
        public TripViewModel LatestBookingRequest
        {
            get => _latestBookingRequest;

            set
            {
                if (object.Equals(_latestBookingRequest, value))
                    return;

                _latestBookingRequest = value;
                RaisePropertyChanged("LatestBookingRequest");
            }
        }

        private State _ownerCarState;
        /// <summary>
        /// Gets or sets the state of the owner car.
        /// </summary>
        /// <value>The state of the owner car.</value>
        public State OwnerCarState
        {
            get => _ownerCarState;

            set
            {
                if (_ownerCarState == value)
                    return;

                _ownerCarState = value;
                RaisePropertyChanged("OwnerCarState");
            }
        }

        private State _rentalRequestState;
        /// <summary>
        /// Gets or sets the state of the most recent rental request.
        /// </summary>
        /// <value>The state of the new rental request.</value>
        public State RentalRequestState
        {
            get => _rentalRequestState;

            set
            {
                if (_rentalRequestState == value)
                    return;

                _rentalRequestState = value;
                RaisePropertyChanged("RentalRequestState");
            }
        }

        private State _onGoingRentalState;
        /// <summary>
        /// Gets or sets the state of the on going rental.
        /// </summary>
        /// <value>The state of the on going rental.</value>
        public State OnGoingRentalState
        {
            get => _onGoingRentalState;

            set
            {
                if (_onGoingRentalState == value)
                    return;

                _onGoingRentalState = value;
                RaisePropertyChanged("OnGoingRentalState");
            }
        }

        private State _upcomingRentalState;
        /// <summary>
        /// Gets or sets the state of the upcoming rental.
        /// </summary>
        /// <value>The state of the upcoming rental.</value>
        public State UpcomingRentalState
        {
            get => _upcomingRentalState;

            set
            {
                if (_upcomingRentalState == value)
                    return;

                _upcomingRentalState = value;
                RaisePropertyChanged("UpcomingRentalState");
            }
        }

        private State _completedRentalState;
        /// <summary>
        /// Gets or sets the state of the completed rental.
        /// </summary>
        /// <value>The state of the completed rental.</value>
        public State CompletedRentalState
        {
            get => _completedRentalState;

            set
            {
                if (_completedRentalState == value)
                    return;

                _completedRentalState = value;
                RaisePropertyChanged("CompletedRentalState");
            }
        }

        private State _ownerAdsState;
        /// <summary>
        /// Gets or sets the state of the owner ads.
        /// </summary>
        /// <value>The state of the owner ads.</value>
        public State OwnerAdsState
        {
            get => _ownerAdsState;

            set
            {
                if (_ownerAdsState == value)
                    return;

                _ownerAdsState = value;
                RaisePropertyChanged("OwnerAdsState");
            }
        }

        /// <summary>
        /// Defaults to true, so a fresh page model loads and shows the renter layout. It is flipped
        /// only at the end of SwitchToRenterAsync and SwitchToOwnerAsync, after their animations
        /// finish.
        /// </summary>
        private bool _isRenter = true;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:LorbeTra.Mobile.PageModel.General.HomePageModel"/> is renter.
        /// </summary>
        /// <value><c>true</c> if is renter; otherwise, <c>false</c>.</value>
        public bool IsRenter
        {
            get => _isRenter;

            set
            {
                if (_isRenter == value)
                    return;

                _isRenter = value;
                RaisePropertyChanged("IsRenter");
            }
        }

        /// <summary>
        /// Set from the profile by UpdateProfilePictureAsync during the renter layout load.
        /// GoAddCarPageAsync reads it to decide whether to open the car form or send the user to
        /// verification.
        /// </summary>
        private bool _isProfileVerified;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:LorbeTra.Mobile.PageModel.General.HomePageModel"/> is profile verified.
        /// </summary>
        /// <value><c>true</c> if is profile verified; otherwise, <c>false</c>.</value>
        public bool IsProfileVerified
        {
            get => _isProfileVerified;

            set
            {
                if (_isProfileVerified == value)
                    return;

                _isProfileVerified = value;
                RaisePropertyChanged("IsProfileVerified");
            }
        }

        /// <summary>
        /// Stores the services, wires every command to its async handler, and subscribes to two
        /// CarOwnerService messages. None of this loads data; loading starts in ViewIsAppearing.
        /// </summary>
        public HomePageModel(
            IAnnouncementService announcementService,
            IVoucherService voucherService,
            IRenterService renterService,
            IUserService userService,
            IPickupReturnService pickupReturnService,
            ICarOwnerService carOwnerService,
            ISharedService sharedService,
            ICarService carService,
            IAuthService authService,
            ISecurityTokenDataStore securityTokenDataStore)
        {
            _announcementService = announcementService;
            _voucherService = voucherService;
            _renterService = renterService;
            _carOwnerService = carOwnerService;
            _sharedService = sharedService;
            _carService = carService;
            _authService = authService;
            _securityTokenDataStore = securityTokenDataStore;
            _userService = userService;
            _pickupReturnService = pickupReturnService;

            // Each Command wraps an async handler in an async lambda. Execute returns as soon as
            // the handler reaches its first await, and the handler finishes in the background.
            SwitchRenterOwnerCommand = new Command(async () => await SwitchRenterOwnerAsync());
            InitiateRenterLayoutCommand = new Command(async () => await InitiateRenterLayoutAsync());
            // The object parameter is cast directly. A null parameter passes through as null, but
            // a parameter of another type throws InvalidCastException.
            GoAdsDetailsPageCommand = new Command<object>(async (selectedAds) => await GoAdsDetailsPageAsync((AnnouncementViewModel)selectedAds));
            BookmarkCommand = new Command<object>(async (selectedCars) => await BookmarkAsync((CarViewModel)selectedCars));
            RushCommand = new Command(async () => await RushAsync());
            GoFilterPageCommand = new Command(async () => await GoFilterPageAsync());
            GoMapCommand = new Command(async () => await GoMapPageAsync());
            GoNotificationPageCommand = new Command(async () => await GoNotificationPageAsync());
            GoTripCommand = new Command(async () => await GoTripAsync());
            GoMainProfilePageCommand = new Command(async () => await GoMainProfilePageAsync());
            GetTripsCountCommand = new Command(async () => await GetTripsCountAsync());
            GoCarDetailsPageCommand = new Command<object>(async (selectedCar) => await GoCarDetailsPageAsync((CarViewModel)selectedCar));
            SelectOwnerCarCommand = new Command<object>(async (selectedCar) => await SelectOwnerCarAsync((CarViewModel)selectedCar));
            GoEarningCommand = new Command(async () => await GoEarningAsync());
            GoAddCarPageCommand = new Command(async () => await GoAddCarPageAsync());
            GoCarListPageCommand = new Command(async () => await GoCarListPageAsync());
            ViewAllRequestCommand = new Command(async () => await ViewAllRequestAsync());
            ViewAllRentalsCommand = new Command(async () => await ViewAllRentalsAsync());
            ViewAllNearbyCarCommand = new Command(async () => await ViewAllNearbyCarAsync());
            SelectCurrentBookingCommand = new Command(async () => await SelectCurrentBookingAsync());
            GoRentalRequestDetailsCommand = new Command(async () => await GoRentalRequestDetailsAsync());
            GetLatestBookingRequestCommand = new Command(async () => await GetLatestBookingRequestAsync());
            GetOwnerCarsCommand = new Command(async () => await GetOwnerCars());
            // The ongoing and the upcoming list both route to SelectOngoingRentalAsync, which
            // picks the page from the rental's status. The completed list goes to
            // SelectCompleteRentalAsync.
            SelectOnGoingListCommand = new Command<object>(async (vm) => await SelectOngoingRentalAsync((TripViewModel)vm));
            SelectUpcomingListCommand = new Command<object>(async (vm) => await SelectOngoingRentalAsync((TripViewModel)vm));
            SelectCompletedListCommand = new Command<object>(async (vm) => await SelectCompleteRentalAsync((TripViewModel)vm));

            // When a CarOwnerService instance sends "refreshRentalRequest", the latest pending
            // request is reloaded. "refreshCarList" reloads the owner cars the same way. Both run
            // through the commands, so their work continues after Execute returns.
            MessagingCenter.Subscribe<CarOwnerService>(this, "refreshRentalRequest", async (sender) =>
            {
                GetLatestBookingRequestCommand.Execute(null);
            });

            MessagingCenter.Subscribe<CarOwnerService>(this, "refreshCarList", async (sender) =>
            {
                GetOwnerCarsCommand.Execute(null);
            });

            ClickPromoCommand = new Command<object>(async (promo) => await ClickPromoAsync((PromoViewModel)promo));
            
            _authService = authService;
        }

        /// <summary>
        /// Opens the first car listing form for an owner. The user's profile must be verified
        /// first.
        /// </summary>
        private async Task GoAddCarPageAsync()
        {
            if (!IsPressEnabled)
                return;

            // The verification check runs before the gate is lowered. An unverified user gets an
            // alert, is sent to VerifyInfoPageModel, and the gate is left as it was.
            if (!IsProfileVerified)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.PleaseCompleteKYCToProceed, "Ok");
                await CoreMethods.PushPageModel<VerifyInfoPageModel>(true, false);
                return;
            }

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<OwnerCarDetails1PageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Chooses the next page for an owner's car by how far its setup has gone. The first three
        /// targets receive only car.Id, and the three status pages receive the whole CarViewModel.
        /// </summary>
        private async Task SelectOwnerCarAsync(CarViewModel car)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            // The checks run in setup order, and the first unmet step wins. For example, a car
            // with documents but no images goes to the second upload page even if its OTP is
            // already verified.
            if (car.DocumentUrlList == null || car.DocumentUrlList.Count == 0)
            { 
                await CoreMethods.PushPageModel<OwnerUploadDocument1PageModel>(car.Id, false, true); 
            }
            else if (car.ImageUrlList == null || car.ImageUrlList.Count == 0)
            { 
                await CoreMethods.PushPageModel<OwnerUploadDocument2PageModel>(car.Id, false, true); 
            }
            else if (!car.IsOTPVerified) // not verified
            { 
                await CoreMethods.PushPageModel<OwnerOTPPageModel>(car.Id, false, true); 
            }
            else if (car.Status == CarReviewStatus.Pending) // OTP verified, car upload pending
            { 
                await CoreMethods.PushPageModel<OwnerCarListPageModel>(car, false, true); 
            }
            else if (car.Status == CarReviewStatus.Approved) // OTP verified, car upload approved
            { 
                await CoreMethods.PushPageModel<OwnerEditListingPageModel>(car, false, true); 
            }
            else if (car.Status == CarReviewStatus.Rejected) // OTP verified, car upload rejected
            { 
                await CoreMethods.PushPageModel<CarDetailsCheckListPageModel>(car, false, true); 
            }
                
            // A status other than Pending, Approved or Rejected pushes nothing. The gate is
            // reopened either way.
            IsPressEnabled = true;
        }

        /// <summary>
        /// Picks the renter's next page for the current Booking. It fetches the live rental status
        /// from the server rather than trusting the cached view model, and then branches on that
        /// status.
        /// </summary>
        private async Task SelectCurrentBookingAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // The loading popup covers only the status call. GetUploadedDocumentInfo shows its own
            // popup for the second request that some branches need.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var getRentalStatusDto = new GetRentalStatusDTO();
            getRentalStatusDto.CarRentalRequestId = Booking.CarRentalRequestId;
            var status = await _pickupReturnService.GetCurrentRentalStatus(getRentalStatusDto);

            await PopupUtils.HideLoadingPopupAsync();

            // These are pre-handover states. Self pickup shows the guest pickup details; any
            // delivery mode shows the trip status page.
            if (status == RentalStatus.New ||
                status == RentalStatus.HostDeparted ||
                status == RentalStatus.DasherFound ||
                status == RentalStatus.DasherDepartedToHost ||
                status == RentalStatus.DasherStartDelivering ||
                status == RentalStatus.NoDasher)
            {
                if (Booking.PickupMethod == CarPickupMethod.SelfPickup)
                {
                    await CoreMethods.PushPageModel<GuestViewPickupDetailsPageModel>(Booking, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<TripStatusPageModel>(Booking, false, true);
                }
            }
            else if (status == RentalStatus.NotFound)
            {
                // The service reported NotFound for this request, so the trip detail page is shown
                // instead of a live-rental page.
                await CoreMethods.PushPageModel<TripDetailPageModel>(Booking, false, true);
            }
            else if (status == RentalStatus.HostDropOffQRScanned ||
                status == RentalStatus.HostUploadedDropOffPhoto)
            {
                // At the host's handover the renter must first add pickup photos, then damage
                // photos, and only then reach car control. The upload flags from the server choose
                // the first unfinished step.
                var uploadStatus = await GetUploadedDocumentInfo(Booking.CarRentalRequestId);

                // The photo steps apply when the host hands over in person, either by self pickup
                // or by owner delivery. A dasher delivery in this state still shows the trip
                // status page.
                if (Booking.PickupMethod == CarPickupMethod.SelfPickup ||
                    (Booking.PickupMethod == CarPickupMethod.Delivery &&
                    Booking.CarDeliveryOption == CarDeliveryOption.OwnerDelivery))
                {
                    if (!uploadStatus.IsRenterPickupPhotoCompleted)
                        await CoreMethods.PushPageModel<RenterAddCarInfoPageModel>(Booking, false, true);
                    else if (!uploadStatus.IsRenterDamagedPhotoCompleted)
                        await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(Booking, false, true);
                    else
                        await CoreMethods.PushPageModel<RenterControlCarPageModel>(Booking, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<TripStatusPageModel>(Booking, false, true);
                }
            }
            else if (status == RentalStatus.DasherDropOffQRScanned ||
                status == RentalStatus.DasherUploadedDropOffPhoto)
            {
                // After a dasher handover the same photo sequence applies regardless of pickup
                // method. Missing pickup photos go first, then damage photos, then car control.
                var uploadStatus = await GetUploadedDocumentInfo(Booking.CarRentalRequestId);

                if (!uploadStatus.IsRenterPickupPhotoCompleted)
                    await CoreMethods.PushPageModel<RenterAddCarInfoPageModel>(Booking, false, true);
                else if (!uploadStatus.IsRenterDamagedPhotoCompleted)
                    await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(Booking, false, true);
                else
                    await CoreMethods.PushPageModel<RenterControlCarPageModel>(Booking, false, true);
            }
            else if(status == RentalStatus.RentalSessionStart)
            {
                // Once the session has started the renter goes straight to car control, with no
                // photo check.
                await CoreMethods.PushPageModel<RenterControlCarPageModel>(Booking, false, true);
            }
            else if (status == RentalStatus.RentalSessionEnd ||
                status == RentalStatus.DasherDepartedToGuest)
            {
                // RentalSessionEnd and DasherDepartedToGuest both open the end-session page.
                await CoreMethods.PushPageModel<RenterEndSessionPageModel>(Booking, false, true);
            }
            else if (status == RentalStatus.GuestDropOffQRScanned)
            {
                // The guest scanned the drop-off code but has not uploaded drop-off photos, so the
                // upload page comes next.
                await CoreMethods.PushPageModel<RenterDropOffUploadImagePageModel>(Booking, false, true);
            }
            else if (status == RentalStatus.GuestUploadedDropOffPhoto ||
                status == RentalStatus.DasherStartReturning ||
                status == RentalStatus.DasherReturnDropOffQRScanned ||
                status == RentalStatus.DasherReturnUploadedDropOffPhoto)
            {
                // In these return states the only remaining step is the renter's review. The trip
                // detail page is shown once IsRenterReviewed is true.
                var reVm = await GetUploadedDocumentInfo(Booking.CarRentalRequestId);

                if (!reVm.IsRenterReviewed)
                {

                    var vm = new ReviewPageViewModel();
                    vm.TripViewModel = Booking;
                    await CoreMethods.PushPageModel<RenterWriteReviewPageModel>(vm, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<TripDetailPageModel>(Booking, false, true);
                }
            }

            // Statuses not matched above push nothing. The gate is reopened regardless.
            IsPressEnabled = true;
        }

        /// <summary>
        /// Fetches the photo-upload and review flags for one rental request, with a loading popup
        /// around the call, and returns the service's DTO unchanged.
        /// </summary>
        private async Task<RentalImageReviewStatusDTO> GetUploadedDocumentInfo(int carRentalRequestId)
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var getRentalStatusDto = new GetRentalStatusDTO();
            getRentalStatusDto.CarRentalRequestId = carRentalRequestId;
            var status = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(getRentalStatusDto);
            await PopupUtils.HideLoadingPopupAsync();

            return status;
        }

        /// <summary>
        /// Runs every time the page appears. The first appearance loads a full layout; later
        /// appearances only refresh the current booking and, for owners, the three rental lists.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Recomputed on every appearance, so a changed display size takes effect the next time
            // the page appears.
            SetHeightAndWidth();

            // Loading states are set before the slower version and location calls, so the sections
            // show as loading rather than empty while those run.
            if (IsFirstLoad)
            {
                if (!IsRenter)
                    SetOwnerLoading();
                else
                    SetRenterLoading();
            }

            // The version check comes first, and a user who declines the update has the app closed
            // before anything else loads.
            await CheckIsLatestVersion();
            // The location must be read before InitiateRenterLayoutAsync, because
            // GetNearbyCarsAsync uses _currentLocation for its query.
            await GainLocationPermission();
            await GetRushBookingSetting();

            // The renter layout loads on first appearance even when the owner layout is active. An
            // owner who switches back then sees data at once.
            if (IsFirstLoad)
            {
                await InitiateRenterLayoutAsync();

                if (!IsRenter)
                    await InitiateOwnerLayoutAsync();

                IsFirstLoad = false;
            }

            // The current booking is refreshed on every appearance, so the card reflects changes
            // made on pages pushed from here.
            await GetBookingDetailAsync();

            // The owner's upcoming, ongoing and completed lists are refreshed on every appearance,
            // with their sections shown as loading during the call.
            if (!IsRenter)
            {
                OnGoingRentalState = State.Loading;
                UpcomingRentalState = State.Loading;
                CompletedRentalState = State.Loading;

                await GetOtherStatusBooking(); // place here because it needs to call repeatdly

                OnGoingRentalState = State.None;
                UpcomingRentalState = State.None;
                CompletedRentalState = State.None;
            }
        }

        /// <summary>
        /// Converts the screen height from pixels to device-independent units and gives the nearby
        /// car strip a third of it. For example, 2400 pixels at density 3 gives 800 units, so
        /// NearbyCarHeight becomes about 266.67.
        /// </summary>
        private void SetHeightAndWidth()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var width = mainDisplayInfo.Width;
            var height = mainDisplayInfo.Height;
            var density = mainDisplayInfo.Density;
            var heightDp = height / density;

            NearbyCarHeight = heightDp / 3;
        }

        /// <summary>
        /// Reads the rush settings by key and copies RushBookingTime into RushBookingHour. A null
        /// value leaves the previous hour unchanged.
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            var results = await _sharedService.GetRushBookingSetting();
            var r1 = results.FirstOrDefault(x => x.Key == "RushBookingTime").Value;
            var r2 = results.FirstOrDefault(x => x.Key == "RushCommissionRate").Value;

            if (r1 != null)
                RushBookingHour = r1;
        }

        /// <summary>
        /// When the service reports the app is out of date, a question popup offers two choices.
        /// One opens the download page in the external browser; the other closes the app through
        /// the platform ICloseApplication service.
        /// </summary>
        private async Task CheckIsLatestVersion()
        {
            var current = await _sharedService.CheckAppIsLatestVersion();
            if (!current)
            {
                var response = await PopupUtils.ShowQuestionPopupAsync(Page.PopupPages.PopupType.Question, AppResources.UpdateRequired,
                                AppResources.NewVersionMessage, AppResources.DownloadAppNow, AppResources.Quit, false);

                // A browser failure is swallowed, and the app stays open on the home page after
                // the user chooses to download.
                if (response)
                {
                    try
                    {
                        await Browser.OpenAsync(new Uri("http://download.example/link/DownloadApp"), BrowserLaunchMode.External);
                    }
                    catch (Exception)
                    {
                        // An unexpected error occured. No browser may be installed on the device
                    }
                }
                else
                {
                    // Choosing Quit closes the app through the DependencyService implementation of
                    // ICloseApplication.
                    DependencyService.Get<ICloseApplication>().closeApplication();
                }
            }
        }

        /// <summary>
        /// Empties the renter collections and marks every renter section as loading. Ads is not
        /// cleared here; GetAdsImageAsync clears it just before assigning the new list.
        /// </summary>
        private void SetRenterLoading()
        {
            RenterAdsState = State.Loading;
            NearbyCars.Clear();
            RenterNearbyCarState = State.Loading;
            Promos.Clear();
            PromoState = State.Loading;
            Airports.Clear();
            AirportState = State.Loading;
        }

        /// <summary>
        /// Empties the owner collections and marks every owner section, including the latest
        /// request card, as loading. OwnerAds is cleared later by GetOwnerAdsImage.
        /// </summary>
        private void SetOwnerLoading()
        {
            OwnerAdsState = State.Loading;
            OwnerCars.Clear();
            OwnerCarState = State.Loading;
            RentalRequestState = State.Loading;
            OnGoingBookings.Clear();
            OnGoingRentalState = State.Loading;
            UpcomingBookings.Clear();
            UpcomingRentalState = State.Loading;
            CompletedBookings.Clear();
            CompletedRentalState = State.Loading;
        }

        /// <summary>
        /// Plays the toggle animation back to the renter side: the logo rotates, the switch circle
        /// moves to x 0, then the owner layout fades out and the renter layout fades in. Each step
        /// is awaited, so they run one after another.
        /// </summary>
        private async Task SwitchToRenterAsync()
        {
            var page = CurrentPage as HomePage;
            await page._switchLogo.RotateTo(-180, 150);
            await page._switchCircle.TranslateTo(0, 0, 200);
            await page._ownerLayout.FadeTo(0, 100);
            await page._renterLayout.FadeTo(1, 100);
            // IsRenter changes only after the animation finishes, so bindings on IsRenter update
            // once both layouts have faded.
            IsRenter = true;
        }

        /// <summary>
        /// The mirror of SwitchToRenterAsync: the logo rotates the other way, the circle moves to x
        /// 30, then the renter layout fades out and the owner layout fades in.
        /// </summary>
        private async Task SwitchToOwnerAsync()
        {
            var page = CurrentPage as HomePage;
            await page._switchLogo.RotateTo(180, 150);
            await page._switchCircle.TranslateTo(30, 0, 200);
            await page._renterLayout.FadeTo(0, 100);
            await page._ownerLayout.FadeTo(1, 100);
            IsRenter = false;
        }

        /// <summary>
        /// This and the other plain navigation handlers share one shape. They return when
        /// IsPressEnabled is false, lower it, await the push, then raise it again, so a second tap
        /// during the transition is ignored.
        /// </summary>
        private async Task GoNotificationPageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<NotificationPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the car search seeded with the address of the device's location. Location
        /// permission and GPS are checked first, so a refusal returns before the gate is touched.
        /// </summary>
        private async Task ViewAllNearbyCarAsync()
        {
			try
			{
				if (!IsPressEnabled)
					return;

				// Gain location permission and check GPS is open
				if (!await PermissionUtils.CustomizeLocationPermissionGrant())
					return;
				
                IsPressEnabled = false;

				var currentLocationStr = "";
				Geocoder geoCoder = new Geocoder();
				// Only the stored location is used here, with no fresh read. If
				// GainLocationPermission found none, the gate is reopened, an alert is shown, and
				// nothing is pushed.
				if (_currentLocation == null)
				{
					IsPressEnabled = true;	
					await PopupUtils.ShowResultPopupAsync(Page.PopupPages.PopupType.Alert, "", AppResources.UnableGetDeviceLocation, "Ok", false);
					return;
				}

				// Reverse-geocodes the stored position and takes the first address string. When
				// the geocoder returns no addresses, null is passed on to the search page.
				currentLocationStr = (await geoCoder.GetAddressesForPositionAsync(new Position(_currentLocation.Latitude, _currentLocation.Longitude)))?.FirstOrDefault();


				// SearchCarPageModel receives the address text, not coordinates.
				await CoreMethods.PushPageModel<SearchCarPageModel>(currentLocationStr, false, true);
                IsPressEnabled = true;
			}
			catch (Exception ex)
			{
                // Any exception from the geocoder or the push reopens the gate, so the page still
                // responds to taps afterwards.
                IsPressEnabled = true;
			}

		}

        /// <summary>
        /// Reads the location only when when-in-use permission is already granted; this method does
        /// not ask for it. A null current fix falls back to the last known location, and both may
        /// be null.
        /// </summary>
        public async Task GainLocationPermission()
        {
            if (await Utilities.Utils.IsLocationWhenInUsePermissionGranted())
            {
                _currentLocation = await Utilities.Utils.GetCurrentLocation(_cancellationTokenSource);
                if (_currentLocation == null)
                    _currentLocation = await Utilities.Utils.GetLastKnownLocation();
            }
        }

        /// <summary>
        /// Counts the renter trips whose request is Pending or Accepted. For example, trips with
        /// statuses Pending, Accepted, Completed and Pending give TripCount 3 and HasTrip true,
        /// while an empty result gives 0 and false.
        /// </summary>
        private async Task GetTripsCountAsync()
        {
            var result = await _renterService.GetAllRenterTrip();
            TripCount = result.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Pending || x.CarRentalRequestStatus == CarRentalRequestStatus.Accepted).Count();

            HasTrip = TripCount > 0;
        }

        /// <summary>
        /// Loads the whole renter layout. Categories are filled synchronously; the six service
        /// loaders start one after another without waiting and then run interleaved.
        /// </summary>
        private async Task InitiateRenterLayoutAsync()
        {
            GetCategories();
            var t = GetAdsImageAsync();
            var t1 = GetPromosAsync();
            var t2 = GetNearbyCarsAsync();
            var t3 = UpdateProfilePictureAsync();
            var t5 = GetAirportsAsync();
            var t4 = GetTripsCountAsync();

            // WhenAll waits for every loader. If one fails, its exception surfaces here only after
            // the others finish, and sections whose loaders completed keep their new data.
            await Task.WhenAll(new[] { t, t1, t2, t3, t5, t4 });
        }

        /// <summary>
        /// Opens the announcement detail page for the tapped ad under the tap gate.
        /// </summary>
        private async Task GoAdsDetailsPageAsync(AnnouncementViewModel vm)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<AnnouncementDetailPageModel>(vm, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Replaces Booking with the service's current booking converted to a TripViewModel, or
        /// sets it to null when the service returns null.
        /// </summary>
        private async Task GetBookingDetailAsync()
        {
            var result = await _renterService.GetCurrentCarBooking();

            if (result != null)
                Booking = Utils.ConvertRentalDTOtoTripViewModel(result);
            else
                Booking = null;
        }

        /// <summary>
        /// Maps each renter announcement, with its photos and contacts, into an
        /// AnnouncementViewModel and replaces Ads with the result.
        /// </summary>
        private async Task GetAdsImageAsync()
        {
            var result = await _announcementService.GetAllRenterAnnouncement();
            var list = new List<AnnouncementViewModel>();

            foreach (var a in result)
            {
                var vm = new AnnouncementViewModel();
                vm.Id = a.Id;
                vm.Title = a.Title;
                vm.PreviewMessage = a.PreviewMessage;
                vm.FullMessage = a.FullMessage;

                // Photos are sorted by DisplayOrder before mapping, so the view shows them in that
                // order whatever order the service used. Contacts keep the service's order.
                foreach (var p in a.Photos.OrderBy(x => x.DisplayOrder).ToList())
                {
                    var pvm = new AnnouncementMediaViewModel();
                    pvm.DisplayOrder = p.DisplayOrder;
                    pvm.Url = p.Url;

                    vm.Photos.Add(pvm);
                }

                foreach (var c in a.Contacts)
                {
                    var cvm = new AnnouncementContactViewModel();
                    cvm.ContactType = c.ContactType;
                    cvm.Display = c.Display;
                    cvm.Url = c.Url;

                    vm.Contacts.Add(cvm);
                }

                list.Add(vm);
            }

            // Clearing the old collection empties anything still bound to it before the new
            // instance is assigned. The new collection is never null, so only a zero count yields
            // State.Empty.
            Ads.Clear();
            Ads = new ObservableCollection<AnnouncementViewModel>(list);

            if (Ads == null || Ads.Count == 0)
                RenterAdsState = State.Empty;
            else
                RenterAdsState = State.None;
        }

        /// <summary>
        /// Fetches available cars near the stored location and maps each to a CarViewModel with a
        /// single cover-photo image.
        /// </summary>
        private async Task GetNearbyCarsAsync()
        {
            NearbyCars.Clear();

            // Without a location fix both coordinates are 0, so the query still runs, just against
            // position 0,0.
            double latitude = _currentLocation == null ? 0 : _currentLocation.Latitude;
            double longitutde = _currentLocation == null ? 0 : _currentLocation.Longitude;

            var result = await _renterService.GetNearbyAvailableCars(latitude, longitutde);

            var list = new List<CarViewModel>();

            foreach (var item in result)
            {
                var vm = new CarViewModel();
                vm.Id = item.CarId;
                vm.DisplayName = item.DisplayName;
                vm.Rating = item.Rating;
                // Distance and both prices are rounded for display by the Utils helpers. FeeRate
                // and DayRate are both derived from HourRate, through different rounding
                // functions.
                vm.Distance = Utilities.Utils.RoundUpDistance(item.DistanceInKM);
                vm.FeeRate = Utilities.Utils.RoundingPriceAmount(item.HourRate);
                vm.DayRate = Utilities.Utils.RoundingDayPriceAmount(item.HourRate);
				vm.IsHourly = item.IsHourly;
				vm.IsDaily = item.IsDaily;
        vm.IsRushHourBooking = item.IsRushHourBooking;

                // Each car gets exactly one image entry, its cover photo. FirstImageUrl is
                // therefore always that cover URL.
                var cvm = new CarImageViewModel();
                cvm.ImageUrl = item.CoverPhotoUrl;
                cvm.Type = CarPhotoType.CoverPhoto;
                vm.ImageUrlList.Add(cvm);

                if (vm.ImageUrlList != null)
                    vm.FirstImageUrl = vm.ImageUrlList.FirstOrDefault().ImageUrl;

                list.Add(vm);
            }

            NearbyCars = new ObservableCollection<CarViewModel>(list);

            if (NearbyCars == null || NearbyCars.Count == 0)
                RenterNearbyCarState = State.Empty;
            else
                RenterNearbyCarState = State.None;
        }

        /// <summary>
        /// IsProfileVerified follows the profile's IsVerified, with or without a photo URL (a failed
        /// fetch keeps the flag); the picture is updated only when the profile has one.
        /// </summary>
        public async Task UpdateProfilePictureAsync()
        {
            var result = await _authService.GetUserProfile();
            if (result != null)
                IsProfileVerified = result.IsVerified;
            if (!string.IsNullOrEmpty(result?.PhotoUrl))
            {
                ProfilePictureUrl = result.PhotoUrl;
            }
        }

        /// <summary>
        /// Maps the latest promos into PromoViewModels and replaces Promos, then sets PromoState
        /// from the resulting count.
        /// </summary>
        private async Task GetPromosAsync()
        {
            Promos.Clear();

            var result = await _voucherService.GetLatestPromo();
            var list = new List<PromoViewModel>();

            foreach (var item in result)
            {
                var vm = new PromoViewModel();
                vm.Id = item.Id;
                vm.ImageUrl = item.CoverPhotoUrl;
                vm.Title = item.Title;
                vm.ShortDesc = item.ShortDesc;
                vm.FullDesc = item.FullDesc;
                vm.IsPercentage = item.IsPencentage;
                vm.DiscountValue = Utilities.Utils.RoundUpPriceAmount(item.DiscountValue);
                vm.ExpiredAt = item.EndTime;
                vm.Code = item.Code;
                vm.TNC = item.TNC;
                // The label depends on IsPencentage. If the rounded DiscountValue is 10, a
                // percentage promo reads "10% OFF", while a fixed-amount promo reads "RM10 OFF".
                vm.DiscountDisplay = item.IsPencentage ? $"{vm.DiscountValue}% OFF" : $"RM{vm.DiscountValue} OFF";

                list.Add(vm);
            }

            Promos = new ObservableCollection<PromoViewModel>(list);

            if (Promos == null || Promos.Count == 0)
                PromoState = State.Empty;
            else
                PromoState = State.None;
        }

        /// <summary>
        /// Maps each airport location's Id, Name and PhotoUrl into an AirportViewModel, replaces
        /// Airports, and sets AirportState from the count.
        /// </summary>
        private async Task GetAirportsAsync()
        {
            Airports.Clear();

            var result = await _sharedService.GetAllAirportLocation();
            var list = new List<AirportViewModel>();

            foreach (var item in result)
            {
                var vm = new AirportViewModel();
                vm.LocationId = item.Id;
                vm.AirportName = item.Name;
                vm.ImageUrl = item.PhotoUrl;

                list.Add(vm);
            }

            Airports = new ObservableCollection<AirportViewModel>(list);

            if (Airports == null || Airports.Count == 0)
                AirportState = State.Empty;
            else
                AirportState = State.None;
        }

        /// <summary>
        /// Adds three fixed categories with bundled image names. The Count check keeps repeated
        /// layout loads from adding duplicates, since Categories is never reassigned.
        /// </summary>
        private void GetCategories()
        {
            if (Categories.Count == 0)
            {
                Categories.Add(new CategoryViewModel
                {
                    ImageUrl = "bg_luxury",
                    Name = "Luxuries"
                });

                Categories.Add(new CategoryViewModel
                {
                    ImageUrl = "bg_hybrid",
                    Name = "Hybrid"
                });

                Categories.Add(new CategoryViewModel
                {
                    ImageUrl = "bg_six_seater",
                    Name = "6-seater"
                });
            }
        }

        /// <summary>
        /// Toggles the favourite flag locally first, and the new value then decides whether the car
        /// is saved or removed on the server. No tap gate applies, so every tap sends a call.
        /// </summary>
        private async Task BookmarkAsync(CarViewModel selectedCars)
        {
            selectedCars.IsFavorite = !selectedCars.IsFavorite;

            if (selectedCars.IsFavorite)
            {
                await _userService.SaveFavouriteCar(selectedCars.Id);
            }
            else
            {
                await _userService.DeleteFavouriteCar(selectedCars.Id);
            }
        }

        /// <summary>
        /// Shows the rush explanation with RushBookingHour interpolated into the text. The hour is
        /// whatever the last GetRushBookingSetting call stored.
        /// </summary>
        private async Task RushAsync()
        {
            await Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader,
                $"Host possibly accept booking request that is within {RushBookingHour} hours before session start.\r\n\r\nNote: LorbeTra does not guarantee the successful of the booking.", "Ok");
        }

        /// <summary>
        /// Opens the filter page with no data, under the tap gate.
        /// </summary>
        private async Task GoFilterPageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<FilterPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Like ViewAllNearbyCarAsync, it checks location permission and GPS before lowering the
        /// gate. A refusal just returns.
        /// </summary>
        private async Task GoMapPageAsync()
        {
            if (!IsPressEnabled)
                return;

            // Gain location permission and check GPS is open
            if (!await PermissionUtils.CustomizeLocationPermissionGrant())
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<CarsMapPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the main profile page with no data, under the tap gate.
        /// </summary>
        private async Task GoMainProfilePageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<MainProfilePageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes the tapped nearby car's view model to the car details page.
        /// </summary>
        private async Task GoCarDetailsPageAsync(CarViewModel car)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<CarDetailsPageModel>(car, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the trips overview with no data, under the tap gate.
        /// </summary>
        private async Task GoTripAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TripsMainPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Copies the tapped promo into a VoucherViewModel for the voucher details page. Only the
        /// descriptive fields and the code are carried over; DiscountValue and IsPercentage are
        /// not.
        /// </summary>
        private async Task ClickPromoAsync(PromoViewModel promo)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            var vm = new VoucherViewModel();
            vm.Id = promo.Id;
            vm.ImageUrl = promo.ImageUrl;
            vm.Code = promo.Code;
            vm.Title = promo.Title;
            vm.ShortDesc = promo.ShortDesc;
            vm.FullDesc = promo.FullDesc;
            vm.Tnc = promo.TNC;
            vm.ExpiredDate = promo.ExpiredAt;
            // NewVoucher is always true for vouchers opened from a home-page promo.
            vm.NewVoucher = true;

            await CoreMethods.PushPageModel<Voucher.VoucherDetailsPageModel>(vm, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Toggles between renter and owner. The target side's sections are set to loading first,
        /// then a stored username is required, then the animation runs and the target layout is
        /// reloaded.
        /// </summary>
        private async Task SwitchRenterOwnerAsync()
        {
            try
            {
                // Loading states are set for the side being switched to: a current owner gets the
                // renter sections, and a current renter gets the owner sections.
                if (!IsRenter)
                    SetRenterLoading();
                else
                    SetOwnerLoading();

                // A missing username shows a login alert and stops before the animation, so
                // IsRenter and the visible layout stay as they were.
                var username = await _securityTokenDataStore.GetUsername();
                if (string.IsNullOrEmpty(username))
                {
                    Utilities.Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                    return;
                }

                // Each branch reloads the full target layout on every switch, not just on the
                // first one.
                if (!IsRenter)
                {
                    await SwitchToRenterAsync();
                    await InitiateRenterLayoutAsync();
                    return;
                }

                await SwitchToOwnerAsync();
                await InitiateOwnerLayoutAsync();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads the four owner sections concurrently. GetOtherStatusBooking and
        /// GetLatestBookingRequestAsync each make their own GetAllRentalJob call.
        /// </summary>
        private async Task InitiateOwnerLayoutAsync()
        {
            await Task.WhenAll(new[] { GetOtherStatusBooking(), GetOwnerAdsImage(), GetOwnerCars(), GetLatestBookingRequestAsync() });
        }

        /// <summary>
        /// Builds OwnerAds the same way GetAdsImageAsync builds Ads, using the owner announcements
        /// as the source: photos in DisplayOrder, contacts in service order.
        /// </summary>
        private async Task GetOwnerAdsImage()
        {
            var result = await _announcementService.GetAllOwnerAnnouncement();
            var list = new List<AnnouncementViewModel>();

            foreach (var a in result)
            {
                var vm = new AnnouncementViewModel();
                vm.Id = a.Id;
                vm.Title = a.Title;
                vm.PreviewMessage = a.PreviewMessage;
                vm.FullMessage = a.FullMessage;

                foreach (var p in a.Photos.OrderBy(x => x.DisplayOrder).ToList())
                {
                    var pvm = new AnnouncementMediaViewModel();
                    pvm.DisplayOrder = p.DisplayOrder;
                    pvm.Url = p.Url;

                    vm.Photos.Add(pvm);
                }

                foreach (var c in a.Contacts)
                {
                    var cvm = new AnnouncementContactViewModel();
                    cvm.ContactType = c.ContactType;
                    cvm.Display = c.Display;
                    cvm.Url = c.Url;

                    vm.Contacts.Add(cvm);
                }

                list.Add(vm);
            }

            // The old collection is emptied before the new one is assigned, and OwnerAdsState
            // becomes Empty only when the owner has no announcements.
            OwnerAds.Clear();
            OwnerAds = new ObservableCollection<AnnouncementViewModel>(list);

            if (OwnerAds == null || OwnerAds.Count == 0)
                OwnerAdsState = State.Empty;
            else
                OwnerAdsState = State.None;
        }

        /// <summary>
        /// Opens the owner earnings page with no data, under the tap gate.
        /// </summary>
        private async Task GoEarningAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<OwnerEarningPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Maps every car the owner has listed into a CarViewModel that carries review status,
        /// pricing, specs, photos and documents. SelectOwnerCarAsync later relies on the status,
        /// photo, document and OTP fields.
        /// </summary>
        private async Task GetOwnerCars()
        {
            OwnerCars.Clear();

            var results = await _carOwnerService.GetOwnerCars();

            var list = new List<CarViewModel>();

            foreach (var result in results)
            {
                var l = new CarViewModel();
                l.Id = result.CarId;
                l.Status = result.CarReviewStatus;
                l.RentStatus = result.CarRentStatus;
                l.DisplayName = result.DisplayName;
                l.CarNumberPlate = result.PlateNumber;
                l.RentalPrice = result.RentalPrice;

                // CarBrandId and ModelName stay at their defaults when the car has no model.
                if(result.CarModel != null)
                {
                    l.CarBrandId = result.CarModel.Id;
                    l.ModelName = result.CarModel.Name;
                }

                l.Status = result.CarReviewStatus;
                // A null RentalPrice becomes 0 for both display prices through GetValueOrDefault,
                // while RentalPrice itself keeps the null.
                l.FeeRate = Utilities.Utils.RoundingPriceAmount(result.RentalPrice.GetValueOrDefault());
                l.DayRate = Utilities.Utils.RoundingDayPriceAmount(result.RentalPrice.GetValueOrDefault());
                l.CurrentMileage = result.CurrentMileage;
                l.Desc = result.Description;
                l.InsuranceExpiredAt = result.InsuranceExpiredAt;
                l.RoadTaxExpiredAt = result.RoadTaxExpiredAt;
                l.CarFuelType = result.PetroType;
                l.CarDriveTrainType = result.WheelDriveType;
                l.CarSeaterType = result.SeaterType;
                l.CarTransmissionType = result.Transmission;
                l.BodyType = result.BodyType;
                l.Year = result.Year;
                l.InsuranceProvider = result.InsuranceProvider;
                l.SumInsured = result.SumInsured;
                l.Specs = result.Specs;
                l.IsOTPVerified = result.IsOTPVerified;
                l.RejectReason = result.RejectReason;
				l.IsDaily = result.IsDaily;
				l.IsHourly = result.IsHourly;
        l.IsRushHourBooking = result.IsRushHourBooking;

                // Every photo is added to ImageUrlList. CoverImage is overwritten for each cover
                // photo, so with several covers it ends up holding the last one.
                foreach (var photo in result.Photos)
                {
                    var pvm = new CarImageViewModel();
                    pvm.ImageUrl = photo.Url;
                    pvm.Type = photo.CarPhotoType;

                    if (photo.CarPhotoType == CarPhotoType.CoverPhoto)
                        l.CoverImage = photo.Url;

                    l.ImageUrlList.Add(pvm);
                }

                // An empty Documents list leaves DocumentUrlList empty, which sends the car to the
                // first upload page in SelectOwnerCarAsync.
                foreach (var doc in result.Documents)
                {
                    var cdvm = new ViewModel.Cars.Enum.CarDocumentViewModel();
                    cdvm.Url = doc.Url;
                    cdvm.CarDocumentType = doc.CarDocumentType;
                    l.DocumentUrlList.Add(cdvm);
                }

                // FirstImageUrl takes the first cover photo in list order, and is null when the
                // car has no cover photo.
                if (l.ImageUrlList != null)
                    l.FirstImageUrl = l.ImageUrlList.FirstOrDefault(x => x.Type == CarPhotoType.CoverPhoto)?.ImageUrl;

                list.Add(l);
            }

            OwnerCars = new ObservableCollection<CarViewModel>(list);

            if (OwnerCars == null || OwnerCars.Count == 0)
                OwnerCarState = State.Empty;
            else
                OwnerCarState = State.None;
        }

        /// <summary>
        /// Resets LatestBookingRequest to null, then keeps only the pending request with the
        /// earliest StartTime. For example, requests starting in 3 hours and in 1 hour yield the
        /// 1-hour one.
        /// </summary>
        private async Task GetLatestBookingRequestAsync()
        {
            LatestBookingRequest = null;

            var result = await _carOwnerService.GetAllRentalJob(CarRentalRequestStatus.Pending);

            if (result != null && result.Count > 0)
            {
                // Sorting ascending by StartTime puts the soonest request first.
                var r = result.OrderBy(x => x.StartTime)
                                        .FirstOrDefault();

                LatestBookingRequest = Utils.ConvertRentalDTOtoTripViewModel(r);
            }

            // A null or empty result leaves the request null, which maps to State.Empty.
            RentalRequestState = LatestBookingRequest == null ? State.Empty : State.None;
        }

        /// <summary>
        /// Splits the owner's rental jobs by request status into the three lists and sets each
        /// list's state. A list with no matching jobs stays as the cleared collection and gets
        /// State.Empty.
        /// </summary>
        private async Task GetOtherStatusBooking()
        {
            UpcomingBookings.Clear();
            OnGoingBookings.Clear();
            CompletedBookings.Clear();

            var result = await _carOwnerService.GetAllRentalJob(CarRentalRequestStatus.All);

            // Pending requests become the upcoming list and Accepted ones the ongoing list; both
            // are sorted soonest first further down.
            var pending = result.Where(x =>
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.Pending)
                                        .ToList();

            var ongoing = result.Where(x =>
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.Accepted)
                                        .ToList();

            // Completed, Rejected, AdminCancel and AutoCancelled all land in the completed list,
            // newest StartTime first. Any other status appears in no list.
            var completed = result.Where(x =>
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.Completed ||
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.Rejected ||
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.AdminCancel ||
                                         x.CarRentalRequestStatus == CarRentalRequestStatus.AutoCancelled)
                                        .OrderByDescending(x => x.StartTime)
                                        .ToList();


            // A new collection is assigned only when there are matches. Otherwise the collection
            // cleared at the top stays bound.
            if (pending.Count > 0)
            {
                var list = pending.OrderBy(x => x.StartTime).ToList();
                var list2 = ConvertDTOtoVMHostView(list);
                UpcomingBookings = new ObservableCollection<TripViewModel>(list2);
            }

            // Each state is computed right after its list is settled, so the three sections
            // resolve independently.
            UpcomingRentalState = UpcomingBookings == null || UpcomingBookings.Count == 0 ? State.Empty : State.None;

            if (ongoing.Count > 0)
            {
                var list = ongoing.OrderBy(x => x.StartTime).ToList();
                var list2 = ConvertDTOtoVMHostView(list);
                OnGoingBookings = new ObservableCollection<TripViewModel>(list2);
            }

            OnGoingRentalState = OnGoingBookings == null || OnGoingBookings.Count == 0 ? State.Empty : State.None;

            if (completed.Count > 0)
            {
                // Sorting again by descending StartTime gives the same order as the query above,
                // newest first.
                var list = completed.OrderByDescending(x => x.StartTime).ToList();
                var list2 = ConvertDTOtoVMHostView(list);
                CompletedBookings = new ObservableCollection<TripViewModel>(list2);
            }

            CompletedRentalState = CompletedBookings == null || CompletedBookings.Count == 0 ? State.Empty : State.None;
        }

        /// <summary>
        /// Converts each rental job DTO with the shared Utils converter, keeping the input order so
        /// the sorting done by the caller carries through.
        /// </summary>
        private List<TripViewModel> ConvertDTOtoVMHostView(List<RentalJobDTO> dtos)
        {
            var list = new List<TripViewModel>();
            foreach (var item in dtos)
            {
                var vm = Utils.ConvertRentalDTOtoTripViewModel(item);
                list.Add(vm);
            }

            return list;
        }

        /// <summary>
        /// Opens the owner car list with no data, under the tap gate.
        /// </summary>
        private async Task GoCarListPageAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<OwnerCarListPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the full rental request list with no data, under the tap gate.
        /// </summary>
        private async Task ViewAllRequestAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<RentalRequestListPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the page listing all rentals with no data, under the tap gate.
        /// </summary>
        private async Task ViewAllRentalsAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<AllRentalPageModel>(null, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes LatestBookingRequest, which may be null when there is no pending request, to the
        /// request details page.
        /// </summary>
        private async Task GoRentalRequestDetailsAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(LatestBookingRequest, false, true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the request details page for a completed rental. A null selection returns before
        /// the gate is checked, and the push uses FreshMvvm's default modal and animation
        /// arguments.
        /// </summary>
        private async Task SelectCompleteRentalAsync(TripViewModel SelectedRental)
        {
            if (SelectedRental == null)
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(SelectedRental);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Same flow as SelectCompleteRentalAsync: the null check comes first, then the gate, then
        /// a push with default arguments.
        /// </summary>
        private async Task SelectUpcomingRentalAsync(TripViewModel SelectedRental)
        {
            if (SelectedRental == null)
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(SelectedRental);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Chooses the owner's page for an upcoming or ongoing rental from its cached RentalStatus
        /// and its pickup or return arrangement. Combinations not covered below push nothing.
        /// </summary>
        private async Task SelectOngoingRentalAsync(TripViewModel SelectedRental)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;


            // For a new rental, self pickup shows the guest pickup details. Delivery then splits
            // by who delivers: the owner gets the delivery details and a dasher delivery shows the
            // dasher status.
            if (SelectedRental.RentalStatus == RentalStatus.New)
            {
                if (SelectedRental.PickupMethod == CarPickupMethod.SelfPickup)
                {
                    await CoreMethods.PushPageModel<GuestPickupDetailsPageModel>(SelectedRental, false, true);
                }
                else
                {
                    if (SelectedRental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                    {
                        await CoreMethods.PushPageModel<OwnerDeliveryDetailsPageModel>(SelectedRental, false, true);
                    }
                    else if (SelectedRental.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedRental, false, true);
                    }
                }
            }
            else if(SelectedRental.RentalStatus == RentalStatus.HostDeparted)
            {
                // After the host departs, only owner delivery has a page here. Any other delivery
                // option pushes nothing.
                if (SelectedRental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerDeliveryDetailsPageModel>(SelectedRental, false, true);
                }
            }
            else if (SelectedRental.RentalStatus == RentalStatus.DasherFound ||
                    SelectedRental.RentalStatus == RentalStatus.DasherStartDelivering ||
                    SelectedRental.RentalStatus == RentalStatus.DasherDepartedToHost ||
                    SelectedRental.RentalStatus == RentalStatus.NoDasher)
            {
                // While a dasher is found, travelling or missing, the owner sees the dasher status
                // page.
                await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedRental, false, true);
            }
            else if (SelectedRental.RentalStatus == RentalStatus.HostDropOffQRScanned)
            {
                // After the host scans the drop-off code, the owner uploads the car pictures next.
                await CoreMethods.PushPageModel<UploadCarPicturesPageModel>(SelectedRental, false, true);
            }
            else if (SelectedRental.RentalStatus == RentalStatus.RentalSessionStart)
            {
                // During a started session the owner sees the rental session page.
                await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedRental, false, true);
            }
            else if(SelectedRental.RentalStatus == RentalStatus.HostUploadedDropOffPhoto)
            {
                // When the host has uploaded drop-off photos, self pickup and owner delivery
                // continue to the session page. A dasher delivery still shows the dasher status.
                if (SelectedRental.PickupMethod == CarPickupMethod.SelfPickup ||
                    SelectedRental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedRental, false, true);
                }
                else {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedRental, false, true);
                }
            }
            else if(SelectedRental.RentalStatus == RentalStatus.DasherDropOffQRScanned || 
                    SelectedRental.RentalStatus == RentalStatus.DasherUploadedDropOffPhoto)
            {
                // A dasher handover that is already scanned or photographed leads to the rental
                // session page.
                await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedRental, false, true);
            }
            else if(SelectedRental.RentalStatus == RentalStatus.RentalSessionEnd ||
                   SelectedRental.RentalStatus == RentalStatus.DasherStartReturning)
            {
                // At session end or dasher return, an owner who collects the car by delivery gets
                // the pickup details. Any other return arrangement stays on the session page.
                if (SelectedRental.ReturnMethod == CarPickupMethod.Delivery && 
                    SelectedRental.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerPickupDetailsPageModel>(SelectedRental, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedRental, false, true);
                }
            }
            else if (SelectedRental.RentalStatus == RentalStatus.GuestUploadedDropOffPhoto)
            {
                // After the guest uploads drop-off photos for a self or owner-delivery return, the
                // owner must upload damage photos before ending the session. A dasher return shows
                // the dasher status instead.
                if (SelectedRental.ReturnMethod == CarPickupMethod.SelfPickup ||
                    (SelectedRental.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedRental.CarReturnOption == CarDeliveryOption.OwnerDelivery))
                {
                    if (SelectedRental.IsOwnerDamagedPhotoCompleted)
                        await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedRental, false, true);
                    else
                        await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedRental, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedRental, false, true);
                }
            }
            else if (SelectedRental.RentalStatus == RentalStatus.GuestDropOffQRScanned)
            {
                if (SelectedRental.ReturnMethod == CarPickupMethod.SelfPickup ||
                    (SelectedRental.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedRental.CarReturnOption == CarDeliveryOption.OwnerDelivery))
                {
                    // The same return rule applies once the guest has scanned the drop-off code:
                    // damage photos first, then the end-session page.
                    if (SelectedRental.IsOwnerDamagedPhotoCompleted)
                        await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedRental, false, true);
                    else
                        await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedRental, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedRental, false, true);
                }
            }
            else if (SelectedRental.RentalStatus == RentalStatus.DasherReturnDropOffQRScanned ||
                    SelectedRental.RentalStatus == RentalStatus.DasherReturnUploadedDropOffPhoto)
            {
                // For dasher returns the owner always goes through the damage-photo check, with no
                // return-method condition.
                if (SelectedRental.IsOwnerDamagedPhotoCompleted)
                    await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedRental, false, true);
                else
                    await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedRental, false, true);
            }

            // The gate is reopened after any branch, including one that pushed nothing.
            IsPressEnabled = true;
        }

        /// <summary>
        /// Removes both MessagingCenter subscriptions made in the constructor. This runs only when
        /// the garbage collector finalizes the page model.
        /// </summary>
        ~HomePageModel()
        {
            MessagingCenter.Unsubscribe<CarOwnerService>(this, "refreshRentalRequest");
            MessagingCenter.Unsubscribe<CarOwnerService>(this, "refreshCarList");
        }
    }
}
