/*
 * One unpaid amount tied to a rental request, with the car, owner and rental period it came from,
 * remarks from guest and host at collection and return, and how the car was picked up and
 * returned, with the addresses used.
 */
using System;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class OutstandingPaymentDTO
    {
        public int CarRentalRequestId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public DateTime CreatedAt { get; set; }
        public string PhotoUrl { get; set; }
        public string CarPhotoUrl { get; set; }
        public string CarDisplayName { get; set; }
        public string CarPlateNumber { get; set; }
        public DateTime RentalStartTime { get; set; }
        public DateTime RentalEndTime { get; set; }
        public string CarOwnerName { get; set; }
        public string CarOwnerPhotoUrl { get; set; }
        public string ReturnRemarks { get; set; }
        public string CollectRemarks { get; set; }
        public string HostReturnRemarks { get; set; }
        public string HostCollectRemarks { get; set; }
        /// <summary>
        /// The two addresses are separate SimpleLocationDTO objects, one per direction, paired with
        /// PickupMethod and ReturnMethod below.
        /// </summary>
        public SimpleLocationDTO CarDeliveryAddress { get; set; }
        public SimpleLocationDTO CarReturnAddress { get; set; }
        public CarPickupMethod PickupMethod { get; set; }
        public CarPickupMethod ReturnMethod { get; set; }
    }
}
