/*
 * Snapshot of one rental job: request and fulfilment status, car, times, the profiles of the
 * renter, the owner and the pickup and return dashers, addresses with remarks, pickup and return
 * methods, photo and review progress flags, RentalStatus and QRCode. Members marked with ? are
 * declared nullable, such as the dasher profiles, addresses, remarks and cover photo.
 * RenterProfile and OwnerProfile are not marked that way.
 */
using System;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class RentalJobDTO
    {
        public int CarRentalRequestId { get; set; }
        public CarRentalFulfillmentStatus CarRentalFulfillmentStatus { get; set; }
        public int CarId { get; set; }
        public string CarDisplayName { get; set; }
        public string PlateNumber { get; set; }
        public DateTime BookingMadeTime { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// DurationToEnd is a preformatted string, not a TimeSpan, so it cannot be used for time
        /// arithmetic. Use StartTime and EndTime for that.
        /// </summary>
        public string DurationToEnd { get; set; }

        public ProfileDetailDTO? ReturnDasherProfile { get; set; }
        public ProfileDetailDTO? PickupDasherProfile { get; set; }
        public ProfileDetailDTO RenterProfile { get; set; }
        public ProfileDetailDTO OwnerProfile { get; set; }

        public CarRentalRequestStatus CarRentalRequestStatus { get; set; }

        public SimpleLocationDTO? CarCurrentLocationAddress { get; set; }
        public SimpleLocationDTO? CarDeliveryAddress { get; set; }
        public string? CarDeliveryAddressRemark { get; set; }

        public SimpleLocationDTO? CarReturnAddress { get; set; }
        public string? CarReturnAddressRemark { get; set; }

        public CarPickupMethod PickupMethod { get; set;
        }
        public CarPickupMethod ReturnMethod { get; set; }

        public string? CoverPhotoUrl { get; set; }

        //Progress
        public bool IsRenterDamagedPhotoCompleted { get; set; }
        /// <summary>
        /// With the flag above, these mirror RentalImageReviewStatusDTO, except that no
        /// dasher-return photo flag is present here.
        /// </summary>
        public bool IsDasherDamagedPhotoCompleted { get; set; }
        public bool IsOwnerDamagedPhotoCompleted { get; set; }
        public bool IsRenterPickupPhotoCompleted { get; set; }        
        public bool IsRenterReviewed { get; set; }        
        public bool IsOwnerReported { get; set; }

        /// <summary>
        /// Delivery and return options are nullable enums, kept separate from PickupMethod and
        /// ReturnMethod.
        /// </summary>
        public CarDeliveryOption? CarDeliveryOption { get; set; }
        public CarDeliveryOption? CarReturnOption { get; set; }
        public string? CollectRemarks { get; set; }
        public string? ReturnRemarks { get; set; }
        public string? HostCollectRemarks { get; set; }
        public string? HostReturnRemarks { get; set; }
        
        public RentalStatus RentalStatus { get; set; }
        public string? QRCode { get; set; }
        public string? TravelPackage { get; set; }
    }
}
