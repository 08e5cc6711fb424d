/*
 * Holds one car rental trip's details for display: identifiers, times, statuses, contact details
 * of the people involved, pickup and return addresses with coordinates, and car images. Most
 * members are plain auto-properties filled in by whatever code builds the instance. A few
 * read-only properties derive display text on each read from stored enum values, so setting those
 * values is enough to change the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Trips
{
    public class TripViewModel : INotifyPropertyChanged
    {
        public int CarRentalRequestId { get; set; }

        /// <summary>
        /// Recomputed on each read by passing CarRentalFulfillmentStatus to
        /// Utils.BeautifyTripStatus; it has no setter, so changing that status is the only way to
        /// change this text.
        /// </summary>
        public string DisplayCarRentalFulfillmentStatus => Utils.BeautifyTripStatus(CarRentalFulfillmentStatus);

        public string TripDisplayStatusText { get; set; }

        public string TripDisplayStatusIcon { get; set; }

        public string RentalDisplayStatusText { get; set; }

        public string RentalDisplayStatusIcon { get; set; }

        /// <summary>
        /// These times are non-nullable DateTime values, so an unset one reads as DateTime.MinValue
        /// rather than null; GuestStartRentalDateTime further down is the nullable time.
        /// </summary>
        public DateTime BookingMadeTime { get; set; }
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string DurationToEnd { get; set; }

        public string CarRentalPeriod { get; set; }

        public string DisplayStatusTitle { get; set; }

        public string TripStatus { get; set; }

        public Color TripStatusColor { get; set; }

        public Color TripStatusTextColor { get; set; }

        public string CollectRemarks { get; set; }

        public string ReturnRemarks { get; set; }

        public string HostCollectRemarks { get; set; }

        public string HostReturnRemarks { get; set; }

        public string NameDisplay { get; set; }

        public string TravelPackages { get; set; }

        public CarPickupMethod PickupMethod { get; set; }

        public CarPickupMethod ReturnMethod { get; set; }

        /// <summary>
        /// Only CarPickupMethod.Delivery gives "Delivery"; every other PickupMethod value falls
        /// through to "Self-pick up".
        /// </summary>
        public string DisplayPickupMethod
        {
            get
            {
                if (PickupMethod == CarPickupMethod.Delivery)
                    return "Delivery";
                else
                    return "Self-pick up";
            }
        }

        /// <summary>
        /// Applies the same rule as DisplayPickupMethod to ReturnMethod, with "Self-return" as the
        /// fallback text for any value other than Delivery.
        /// </summary>
        public string DisplayReturnMethod
        {
            get
            {
                if (ReturnMethod == CarPickupMethod.Delivery)
                    return "Delivery";
                else
                    return "Self-return";
            }
        }

        public bool IsDeliveryToGuestTrip { get; set; }

        public bool IsRenterReviewed { get; set; }

        public bool IsRenterCarInfoPhotoCompleted { get; set; }

        public bool IsRenterDamagedPhotoCompleted { get; set; }

        public bool IsOwnerDamagedPhotoCompleted { get; set; }

        public bool IsDasherDamagedPhotoCompleted { get; set; }

        public bool IsDasherReturnDamagedPhotoCompleted { get; set; }

        public int MileageTravelled { get; set; }

        public decimal GrandTotal { get; set; }
        public string QRCode { get; set; }

        public string OwnerPhoneNumber { get; set; }

        public string OwnerName { get; set; }

        public string OwnerPhotoUrl { get; set; }

        public string CustomerName { get; set; }

        public string CustomerPhoneNumber { get; set; }

        public string CustomerPhotoUrl { get; set; }

        public string DasherName { get; set; }

        public string DasherInitialName { get; set; }

        public string DasherPhoneNumber { get; set; }

        public string DasherPhotoUrl { get; set; }

        public CarRentalFulfillmentStatus CarRentalFulfillmentStatus { get; set; }

        public CarRentalRequestStatus CarRentalRequestStatus { get; set; }

        public RentalStatus RentalStatus { get; set; }
        public string CarCurrentLocationAddress { get; set; }
        /// <summary>
        /// These are plain doubles, so an unset current location reads as latitude 0 and longitude
        /// 0; the delivery and return coordinates below are nullable and stay null until set.
        /// </summary>
        public double CarCurrentLocationLatitude { get; set; }
        public double CarCurrentLocationLongitude { get; set; }

        public string CarDeliveryAddress { get; set; }
        public double? CarDeliveryLatitude { get; set; }
        public double? CarDeliveryLongitude { get; set; }
        public string DisplayCarDeliveryAddress { get; set; }
        public string CarDeliveryAddressRemark { get; set; }

        public string CarReturnAddress { get; set; }
        public string DisplayCarReturnAddress { get; set; }
        public string CarReturnAddressRemark { get; set; }
        public double? CarReturnLatitude { get; set; }
        public double? CarReturnLongitude { get; set; }

        public int CarId { get; set; }
        public string CarDisplayName { get; set; }
        public string PlateNumber { get; set; }
        public string PopImageCommand { get; set; }
        public string CarImageUrl { get; set; }

        /// <summary>
        /// Starts as an empty list, so code reading a newly built instance can enumerate it without
        /// a null check unless a caller assigns null.
        /// </summary>
        public List<CarImageViewModel> ImageUrlList { get; set; } = new List<CarImageViewModel>();

        /// <summary>
        /// Nullable, so null here is distinct from every CarDeliveryOption value, including the
        /// enum's default; CarReturnOption below follows the same rule.
        /// </summary>
        public CarDeliveryOption? CarDeliveryOption { get; set; }

        public CarDeliveryOption? CarReturnOption { get; set; }

        public DateTime? GuestStartRentalDateTime { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
