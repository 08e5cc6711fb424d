/*
 * Lets a car owner choose who brings the car to the renter and who collects it when accepting a
 * rental request. Init reads the trip's pickup and return methods. When the page appears, it loads
 * the host's availability window and then decides whether dasher delivery and dasher collection
 * may be offered. That decision uses the window, the trip times and how far ahead the booking was
 * made. Confirming checks that each delivery leg has a choice and sends an acceptance response. It
 * then opens either the dasher status page or the owner acceptance page, and removes earlier
 * rental pages from the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class DeliverCollectMethodPageModel : BasePageModel
    {
        readonly ICarOwnerService _carOwnerService;
        readonly IAuthService _authService;
        readonly ICarService _carService;
        ICommand _confirmAcceptBookingCommand;
        Task _getAvailableTimeTask;
        /// <summary>
        /// Set from Booking in Init. These flags decide which dasher checks run and which options
        /// go into the response.
        /// </summary>
        bool _isDeliveryPickup;
        bool _isDeliveryReturn;
        /// <summary>
        /// Checkbox states bound to the view. In the response, the Self options become
        /// OwnerDelivery and the Dasher options become DasherDelivery.
        /// </summary>
        bool _selfDeliverCheck;
        bool _dasherDeliverCheck;
        bool _selfCollectCheck;
        bool _dasherCollectCheck;
        bool _isOwnerDeliverEnabled;
        /// <summary>
        /// Written only by the two SetIsDasher methods below, after the availability window has
        /// loaded.
        /// </summary>
        bool _isDasherDeliveryEnabled;
        bool _isDasherCollectEnabled;
        TripViewModel _booking = new TripViewModel();
        /// <summary>
        /// Host availability window loaded in ViewIsAppearing. The dasher checks use only its
        /// TimeOfDay parts.
        /// </summary>
        DateTime _hostAvailableTimeFrom;
        DateTime _hostAvailableTimeTo;

        public ICommand ConfirmAcceptBookingCommand
        {
            get => _confirmAcceptBookingCommand;
            set
            {
                if (Equals(_confirmAcceptBookingCommand, value))
                {
                    return;
                }
                _confirmAcceptBookingCommand = value;
                RaisePropertyChanged(nameof(ConfirmAcceptBookingCommand));
            }
        }

        public Task GetAvailableTimeTask
        {
            get => _getAvailableTimeTask;
            set
            {
                if (Equals(_getAvailableTimeTask, value))
                {
                    return;
                }
                _getAvailableTimeTask = value;
                RaisePropertyChanged(nameof(GetAvailableTimeTask));
            }
        }

        public bool IsDeliveryPickup
        {
            get => _isDeliveryPickup;
            set
            {
                if (_isDeliveryPickup == value)
                {
                    return;
                }

                _isDeliveryPickup = value;
                RaisePropertyChanged(nameof(IsDeliveryPickup));
            }
        }

        public bool IsDeliveryReturn
        {
            get => _isDeliveryReturn;
            set
            {
                if (_isDeliveryReturn == value)
                {
                    return;
                }

                _isDeliveryReturn = value;
                RaisePropertyChanged(nameof(IsDeliveryReturn));
            }
        }

        public bool SelfDeliverCheck
        {
            get => _selfDeliverCheck;
            set
            {
                if (_selfDeliverCheck == value)
                {
                    return;
                }

                _selfDeliverCheck = value;
                RaisePropertyChanged(nameof(SelfDeliverCheck));
            }
        }

        public bool DasherDeliverCheck
        {
            get => _dasherDeliverCheck;
            set
            {
                if (_dasherDeliverCheck == value)
                {
                    return;
                }

                _dasherDeliverCheck = value;
                RaisePropertyChanged(nameof(DasherDeliverCheck));
            }
        }

        public bool SelfCollectCheck
        {
            get => _selfCollectCheck;
            set
            {
                if (_selfCollectCheck == value)
                {
                    return;
                }

                _selfCollectCheck = value;
                RaisePropertyChanged(nameof(SelfCollectCheck));
            }
        }

        public bool DasherCollectCheck
        {
            get => _dasherCollectCheck;
            set
            {
                if (_dasherCollectCheck == value)
                {
                    return;
                }

                _dasherCollectCheck = value;
                RaisePropertyChanged(nameof(DasherCollectCheck));
            }
        }

        public bool IsOwnerDeliverEnabled
        {
            get => _isOwnerDeliverEnabled;
            set
            {
                if (_isOwnerDeliverEnabled == value)
                {
                    return;
                }

                _isOwnerDeliverEnabled = value;
                RaisePropertyChanged(nameof(IsOwnerDeliverEnabled));
            }
        }

        public bool IsDasherDeliveryEnabled
        {
            get => _isDasherDeliveryEnabled;
            set
            {
                if (_isDasherDeliveryEnabled == value)
                {
                    return;
                }

                _isDasherDeliveryEnabled = value;
                RaisePropertyChanged(nameof(IsDasherDeliveryEnabled));
            }
        }

        public bool IsDasherCollectEnabled
        {
            get => _isDasherCollectEnabled;
            set
            {
                if (_isDasherCollectEnabled == value)
                {
                    return;
                }

                _isDasherCollectEnabled = value;
                RaisePropertyChanged(nameof(IsDasherCollectEnabled));
            }
        }

        public TripViewModel Booking
        {
            get => _booking;
            set
            {
                if (Equals(_booking, value))
                {
                    return;
                }
                _booking = value;
                RaisePropertyChanged(nameof(Booking));
            }
        }

        public DateTime HostAvailableTimeFrom
        {
            get => _hostAvailableTimeFrom;
            set
            {
                if (DateTime.Equals(_hostAvailableTimeFrom, value))
                {
                    return;
                }
                _hostAvailableTimeFrom = value;
                RaisePropertyChanged(nameof(HostAvailableTimeFrom));
            }
        }

        public DateTime HostAvailableTimeTo
        {
            get => _hostAvailableTimeTo;
            set
            {
                if (DateTime.Equals(_hostAvailableTimeTo, value))
                {
                    return;
                }
                _hostAvailableTimeTo = value;
                RaisePropertyChanged(nameof(HostAvailableTimeTo));
            }
        }

        public DeliverCollectMethodPageModel(ICarOwnerService carOwnerService, IAuthService authService,
            ICarService carService)
        {
            _carOwnerService = carOwnerService;
            _authService = authService;
            _carService = carService;
            ConfirmAcceptBookingCommand = new Command(async () => await ConfirmAcceptBookingAsync());
        }

        /// <summary>
        /// Only a TripViewModel is accepted. The delivery flags are only ever raised to true here,
        /// so a leg that is not Delivery stays false.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                if ((initData as TripViewModel) is TripViewModel booking)
                {
                    Booking = booking;

                    if (Booking.PickupMethod == CarPickupMethod.Delivery)
                    {
                        IsDeliveryPickup = true;
                    }

                    if (Booking.ReturnMethod == CarPickupMethod.Delivery)
                    {
                        IsDeliveryReturn = true;
                    }

                }
            }
        }

        /// <summary>
        /// The availability window must load before the dasher checks, because both checks compare
        /// against HostAvailableTimeFrom and HostAvailableTimeTo. A leg that is not delivery keeps
        /// its dasher flag at the default false.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            await GetAvailableTimeAsync();

            if (IsDeliveryPickup)
            {
                SetIsDasherDeliveryEnabled();
            }

            if (IsDeliveryReturn)
            {
                SetIsDasherCollectEnabled();
            }
        }

        /// <summary>
        /// When the car is active by day, the recurring window is used; otherwise the one-off
        /// window is used. The chosen pair is read with .Value, so both of its values must be
        /// present.
        /// </summary>
        async Task GetAvailableTimeAsync()
        {
            CarAvailabilityDateDTO availableTimeDTO = await _carOwnerService.GetCarAvailabilityDate(Booking.CarId);

            if (availableTimeDTO.IsActiveByDay)
            {
                HostAvailableTimeFrom = availableTimeDTO.AvailableRecurringTimeFrom.Value;
                HostAvailableTimeTo = availableTimeDTO.AvailableReccuringTimeTo.Value;
            }
            else
            {
                HostAvailableTimeFrom = availableTimeDTO.AvailableTimeFrom.Value;
                HostAvailableTimeTo = availableTimeDTO.AvailableTimeTo.Value;
            }
        }

        /// <summary>
        /// Collection is offered only if all of these hold: the trip end is at least 120 minutes
        /// from both ends of the host window (this test is skipped for an all-day window), the end
        /// falls between 09:00 and 21:00, and the end is at least 120 minutes after the booking was
        /// made.
        /// </summary>
        void SetIsDasherCollectEnabled()
        {
            // Only an exact 00:00 start and an exact 23:59:00 end count as all-day; an end of
            // 23:59:59 would not.
            bool is24hr = HostAvailableTimeFrom.TimeOfDay == new TimeSpan(0, 00, 0) && HostAvailableTimeTo.TimeOfDay == new TimeSpan(23, 59, 00);

            var endTime = Booking.EndTime;

            //Dasher only able to collect 2 hour prior due to Dasher average reaching place within 1 hour.
            if (Math.Abs((HostAvailableTimeTo.TimeOfDay.Subtract(endTime.TimeOfDay)).TotalMinutes) < 120
                && !is24hr)
            {
                IsDasherCollectEnabled = false;
                return;
            }

            //Dasher only able to collect 2 hour after booking ended time due to Dasher average reaching place within 1 hour.
            var hostAvaialbleTimeFrom = Booking.EndTime;
            // This compares the trip end with the window start. For example, a window from 08:00
            // and an end at 09:00 are 60 minutes apart, which disables collection.
            if (Math.Abs((HostAvailableTimeFrom.TimeOfDay.Subtract(hostAvaialbleTimeFrom.TimeOfDay)).TotalMinutes) < 120
                 && !is24hr)
            {
                IsDasherCollectEnabled = false;
                return;
            }

            // Measured across full dates and times, unlike the time-of-day checks above.
            var timeBetweenCreateAndCollect = endTime - Booking.BookingMadeTime;

            //Dasher don't working before 0900 and leave delivering booking after 2100.
            if (endTime.TimeOfDay.TotalMinutes >= 540
                && endTime.TimeOfDay.TotalMinutes <= 1260
                && timeBetweenCreateAndCollect.TotalMinutes >= 120)
            {
                IsDasherCollectEnabled = true;
                return;
            }

            IsDasherCollectEnabled = false;
        }

        /// <summary>
        /// Delivery compares the trip start with the window start only, then applies the same 09:00
        /// to 21:00 and 120-minute lead rules. Example: a window from 08:00 and a start at 10:00
        /// are exactly 120 minutes apart, which passes the first test. If the booking was made at
        /// 07:00, the lead is 180 minutes and delivery is enabled.
        /// </summary>
        void SetIsDasherDeliveryEnabled()
        {
            bool is24hr = HostAvailableTimeFrom.TimeOfDay == new TimeSpan(0, 00, 0) && HostAvailableTimeTo.TimeOfDay == new TimeSpan(23, 59, 00);

            var startTime = Booking.StartTime;

            //Dasher only able to deliver 2 hour after hostAvaialbleTimeFrom due to Dasher average reaching place within 1 hour.
            if (Math.Abs((HostAvailableTimeFrom.TimeOfDay.Subtract(startTime.TimeOfDay)).TotalMinutes) < 120
                && !is24hr)
            {
                IsDasherDeliveryEnabled = false;
                return;
            }

            var timeBetweenCreateAndDelivery = startTime - Booking.BookingMadeTime;

            //Dasher don't working before 0900 and leave delivering booking after 2100.
            if (startTime.TimeOfDay.TotalMinutes >= 540
                && startTime.TimeOfDay.TotalMinutes <= 1260
                && timeBetweenCreateAndDelivery.TotalMinutes >= 120)
            {
                IsDasherDeliveryEnabled = true;
                return;
            }

            IsDasherDeliveryEnabled = false;
        }

        /// <summary>
        /// Each leg is checked against Booking's methods rather than the IsDelivery flags. Either
        /// checkbox satisfies a leg. The first leg with no choice shows its alert and stops the
        /// check.
        /// </summary>
        bool IsValidated()
        {
            if (Booking.PickupMethod == CarPickupMethod.Delivery)
            {
                if (!SelfDeliverCheck && !DasherDeliverCheck)
                {
                    Utils.ShowAlert(AppResources.Error, AppResources.DeliveryMethodRequired);
                    return false;
                }
            }

            if (Booking.ReturnMethod == CarPickupMethod.Delivery)
            {
                if (!SelfCollectCheck && !DasherCollectCheck)
                {
                    Utils.ShowAlert(AppResources.Error, AppResources.CollectMethodRequired);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Busy taps are refused, but the lock is taken only after validation and the confirmation
        /// popup. A failed validation or a cancel returns without locking and without showing the
        /// loader.
        /// </summary>
        async Task ConfirmAcceptBookingAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            if (!IsValidated())
            {
                return;
            }


            if (!await PopupUtils.ShowQuestionPopupAsync(PopupType.Question,
                AppResources.ConfirmAcceptBooking,
                AppResources.ConfirmBookingDesc,
                AppResources.Confirm,
                AppResources.Cancel))
            {
                return;
            }

            IsPressEnabled = false;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // The status is always Accepted. Options are set only for delivery legs. If both
            // checkboxes of a leg are on, the owner option wins; otherwise the dasher option is
            // used.
            ResponseCarRentalDTO response = new ResponseCarRentalDTO();
            response.CarRentalRequestId = Booking.CarRentalRequestId;
            response.CarRentalRequestStatus = CarRentalRequestStatus.Accepted;

            if (IsDeliveryPickup)
            {
                response.CarDeliveryOption = SelfDeliverCheck ? CarDeliveryOption.OwnerDelivery : CarDeliveryOption.DasherDelivery;
            }

            if (IsDeliveryReturn)
            {
                response.CarReturnOption = SelfCollectCheck ? CarDeliveryOption.OwnerDelivery : CarDeliveryOption.DasherDelivery;
            }

            response.HostCollectRemarks = Booking.HostCollectRemarks;
            response.HostReturnRemarks = Booking.HostReturnRemarks;

            // If the service reports failure, the page stays where it is. In either case, the
            // loader is hidden and the lock released below.
            if (await _carOwnerService.OwnerResponseCarRentalRequest(response))
            {
                // Navigation depends on DasherDeliverCheck alone, so a choice of dasher collection
                // with owner delivery goes to the owner acceptance page.
                if (DasherDeliverCheck)
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(Booking);
                }
                else
                {
                    // On this path the dasher fields carry the owner's own name, phone and photo.
                    // Without a profile, those fields are left as they were.
                    UserProfileDTO userDetails = await _authService.GetUserProfile();

                    TripViewModel bookingData = new TripViewModel();
                    bookingData = Booking;

                    if (userDetails != null)
                    {
                        bookingData.DasherName = userDetails.Name;
                        bookingData.DasherPhoneNumber = userDetails.PhoneNumber;
                        bookingData.DasherPhotoUrl = userDetails.PhotoUrl;
                    }

                    await CoreMethods.PushPageModel<OwnerAcceptBookingPageModel>(bookingData);
                }

                // Runs after the push, so the new page is already on the stack when the earlier
                // pages are removed.
                RemovePageBefore();
            }

            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Removes the first DeliverCollectMethodPage and the first RentalRequestDetailsPage found
        /// in the stack reached through the first page's Navigation. It then removes a
        /// RentalRequestDetailsPage still found in the current stack. Each removal is guarded by
        /// Any, so only pages actually present are passed to RemovePage.
        /// </summary>
        void RemovePageBefore()
        {
            var navStack = CurrentPage.Navigation?.NavigationStack;
            var currPageNav = CurrentPage.Navigation;
            var firstPageNav = navStack?.FirstOrDefault()?.Navigation;
            if (firstPageNav != null)
            {
                if (firstPageNav.NavigationStack.Any(x => x is DeliverCollectMethodPage))
                {
                    firstPageNav.RemovePage(firstPageNav.NavigationStack.FirstOrDefault(x => x is DeliverCollectMethodPage));
                }

                if (firstPageNav.NavigationStack.Any(x => x is RentalRequestDetailsPage))
                {
                    firstPageNav.RemovePage(firstPageNav.NavigationStack.FirstOrDefault(x => x is RentalRequestDetailsPage));
                }
            }

            // navStack is null when CurrentPage has no Navigation, and then this step does
            // nothing.
            if (navStack != null)
            {
                if (navStack.Any(x => x is RentalRequestDetailsPage))
                {
                    currPageNav.RemovePage(navStack.FirstOrDefault(x => x is RentalRequestDetailsPage));
                }
            }
        }
    }
}
