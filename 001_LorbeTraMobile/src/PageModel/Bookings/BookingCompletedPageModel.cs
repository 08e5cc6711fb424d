/*
 * Shows the confirmation screen for a finished car rental booking. Init copies the booking details
 * from an AddCarRentalRequestDTO into bindable properties and converts the start and end times
 * from UTC to local time. Each setter raises a change notification only when the value actually
 * changes. When the view appears, the pages of the booking flow are removed from the navigation
 * stack, so the later pop of this page lands on whatever sat below the flow. The back command
 * ignores taps while a pop is already running.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Page.Bookings;
using LorbeTra.Mobile.Page.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    /// <summary>
    /// Page model for the booking-completed page; FreshMvvm pairs it with its page by name, and it
    /// is filled through Init before it is shown.
    /// </summary>
    public class BookingCompletedPageModel : BasePageModel
    {
        private ICommand backHomePageCommand;
        private string plateNumber;
        private string carDisplayName;
        /// <summary>
        /// Holds local time once Init has run, not the UTC value from the request.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;
        private string carCoverPhotoUrl;
        private string ownerInitialName;
        private string ownerPhotoUrl;

        public ICommand BackHomePageCommand
        {
            get => backHomePageCommand;
            set
            {
                // Skips the notification when the same command instance is assigned again, which
                // avoids needless rebinding.
                if (Equals(backHomePageCommand, value))
                {
                    return;
                }

                backHomePageCommand = value;
                RaisePropertyChanged(nameof(BackHomePageCommand));
            }
        }

        public string PlateNumber
        {
            get => plateNumber;
            set
            {
                // Compares the text exactly, ordinal and case-sensitive, and two nulls count as
                // equal, so assigning null twice raises nothing.
                if (string.Equals(plateNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                plateNumber = value;
                RaisePropertyChanged(nameof(PlateNumber));
            }
        }

        public string CarDisplayName
        {
            get => carDisplayName;
            set
            {
                if (string.Equals(carDisplayName, value, StringComparison.Ordinal))
                {
                    return;
                }

                carDisplayName = value;
                RaisePropertyChanged(nameof(CarDisplayName));
            }
        }

        public DateTime StartTime
        {
            get => startTime;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a UTC value and a local
                // value with the same ticks count as equal and raise no notification.
                if (DateTime.Equals(startTime, value))
                {
                    return;
                }

                startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        public DateTime EndTime
        {
            get => endTime;
            set
            {
                if (DateTime.Equals(endTime, value))
                {
                    return;
                }

                endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        public string CarCoverPhotoUrl
        {
            get => carCoverPhotoUrl;
            set
            {
                if (string.Equals(carCoverPhotoUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                carCoverPhotoUrl = value;

                RaisePropertyChanged(nameof(CarCoverPhotoUrl));
            }
        }

        public string OwnerInitialName
        {
            get => ownerInitialName;
            set
            {
                if (string.Equals(ownerInitialName, value, StringComparison.Ordinal))
                {
                    return;
                }

                ownerInitialName = value;

                RaisePropertyChanged(nameof(OwnerInitialName));
            }
        }

        public string OwnerPhotoUrl
        {
            get => ownerPhotoUrl;
            set
            {
                if (string.Equals(ownerPhotoUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                ownerPhotoUrl = value;
                RaisePropertyChanged(nameof(OwnerPhotoUrl));
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other initData, including null, leaves every property at its default: null
            // strings, and DateTime.MinValue for both times.
            if (initData is AddCarRentalRequestDTO carRentalRequestDTO)
            {
                PlateNumber = carRentalRequestDTO.PlateNumber;
                CarDisplayName = carRentalRequestDTO.CarDisplayName;
                // SpecifyKind marks the stored value as UTC whatever its Kind was, and ToLocalTime
                // then shifts it. For example, 09:00 stored, on a device at UTC+8, displays as
                // 17:00.
                StartTime = DateTime.SpecifyKind(carRentalRequestDTO.StartTime, DateTimeKind.Utc).ToLocalTime();
                EndTime = DateTime.SpecifyKind(carRentalRequestDTO.EndTime, DateTimeKind.Utc).ToLocalTime();
                CarCoverPhotoUrl = carRentalRequestDTO.CarCoverPhotoUrl;
                OwnerInitialName = carRentalRequestDTO.OwnerInitialName;
                OwnerPhotoUrl = carRentalRequestDTO.OwnerProfileImageUrl;
            }
        }

        /// <summary>
        /// The command is created once here, so the binding sees a single instance for the page
        /// model's whole life.
        /// </summary>
        public BookingCompletedPageModel()
        {
            BackHomePageCommand = new Command(async () => { await BackHomePageAsync(); });
        }

        async Task BackHomePageAsync()
        {
            // IsPressEnabled comes from the base class and works as a re-entrancy latch, so a
            // second tap during the pop animation does nothing.
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;


            // The arguments ask for a non-modal, animated pop of this page.
            await CoreMethods.PopPageModel(false, true);


            // Re-enables taps only after the pop has finished.
            IsPressEnabled = true;

        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The stack of the navigation that holds this page. It is null when the page has no
            // Navigation.
            var navigationStack = ((NavigableElement)CurrentPage).Navigation?.NavigationStack;
            // The root page of the current stack may have a Navigation of its own. That one is
            // used as the outer stack, so flow pages are also cleared there.
            var outerNavigationOrNull = navigationStack != null ? ((NavigableElement)navigationStack?.FirstOrDefault())?.Navigation : null;

            if (outerNavigationOrNull != null)
            {
                // Each check removes only the first page of that type, so a second instance of the
                // same type stays in the stack.
                if (outerNavigationOrNull.NavigationStack.Any(x => x is Mobile.Page.Bookings.PaymentDetailsPage) == true)
                {
                    outerNavigationOrNull.RemovePage(outerNavigationOrNull.NavigationStack.FirstOrDefault(x => x is Mobile.Page.Bookings.PaymentDetailsPage));
                }

                if (outerNavigationOrNull.NavigationStack.Any(x => x is Mobile.Page.Bookings.BookingSummaryPage) == true)
                {
                    outerNavigationOrNull.RemovePage(outerNavigationOrNull.NavigationStack.FirstOrDefault(x => x is Mobile.Page.Bookings.BookingSummaryPage));
                }

                if (outerNavigationOrNull.NavigationStack.Any(x => x is Mobile.Page.Bookings.BookingRequirementPage) == true)
                {
                    outerNavigationOrNull.RemovePage(outerNavigationOrNull.NavigationStack.FirstOrDefault(x => x is Mobile.Page.Bookings.BookingRequirementPage));
                }

                if (outerNavigationOrNull.NavigationStack.Any(x => x is Mobile.Page.Bookings.SelectBookingDatePage) == true)
                {
                    outerNavigationOrNull.RemovePage(outerNavigationOrNull.NavigationStack.FirstOrDefault(x => x is Mobile.Page.Bookings.SelectBookingDatePage));
                }

                if (outerNavigationOrNull.NavigationStack.Any(x => x is Mobile.Page.Cars.CarDetailsPage) == true)
                {
                    outerNavigationOrNull.RemovePage(outerNavigationOrNull.NavigationStack.FirstOrDefault(x => x is Mobile.Page.Cars.CarDetailsPage));
                }
            }

            // Second pass: removes the same flow pages from the stack that holds this page itself.
            if (navigationStack != null)
            {
                // Removal goes through the current page's Navigation, which owns this stack,
                // rather than the outer one.
                if (navigationStack.Any(x => x is PaymentDetailsPage) == true)
                {
                    ((NavigableElement)CurrentPage).Navigation.RemovePage(navigationStack.FirstOrDefault(x => x is PaymentDetailsPage));
                }

                if (navigationStack.Any(x => x is BookingSummaryPage) == true)
                {
                    ((NavigableElement)CurrentPage).Navigation.RemovePage(navigationStack.FirstOrDefault(x => x is BookingSummaryPage));
                }

                if (navigationStack.Any(x => x is BookingRequirementPage) == true)
                {
                    ((NavigableElement)CurrentPage).Navigation.RemovePage(navigationStack.FirstOrDefault(x => x is BookingRequirementPage));
                }

                if (navigationStack.Any(x => x is SelectBookingDatePage) == true)
                {
                    ((NavigableElement)CurrentPage).Navigation.RemovePage(navigationStack.FirstOrDefault(x => x is SelectBookingDatePage));
                }

                // Removing the car details page too means popping this page skips back over the
                // whole flow, from the car details page through payment.
                if (navigationStack.Any(x => x is CarDetailsPage) == true)
                {
                    ((NavigableElement)CurrentPage).Navigation.RemovePage(navigationStack.FirstOrDefault(x => x is CarDetailsPage));
                }
            }
        }
    }
}
