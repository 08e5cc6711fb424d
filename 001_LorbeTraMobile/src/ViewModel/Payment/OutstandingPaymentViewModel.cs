/*
 * Carries one outstanding charge tied to a car rental request by CarRentalRequestId. It also holds
 * the car, rental window, owner, remarks and addresses needed to show it. Every member is a plain
 * settable property with change notification, and none is derived.
 */
using System;
using PropertyChanged;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class OutstandingPaymentViewModel
    {
        public int Id { get; set; }

        public int CarRentalRequestId { get; set; }


        public string PhotoUrl { get; set; }

        public decimal Amount { get; set; }

        public string Desc { get; set; }

        public DateTime CreatedAt { get; set; }


        public string CarPhotoUrl { get; set; }

        public string CarDisplayName { get; set; }

        public string CarPlateNumber { get; set; }

        public DateTime RentalStartTime { get; set; }

        public DateTime RentalEndTime { get; set; }


        public string CarOwnerName { get; set; }

        public string CarOwnerPhotoUrl { get; set; }

        public string ReturnRemarks { get; set; }

        public string CollectRemarks { get; set; }

        /// <summary>
        /// The Host-prefixed remarks sit beside ReturnRemarks and CollectRemarks as separate
        /// values, so setting one pair leaves the other untouched.
        /// </summary>
        public string HostReturnRemarks { get; set; }

        public string HostCollectRemarks { get; set; }

        public string CarDeliveryAddress { get; set; }

        public string CarReturnAddress { get; set; }

        /// <summary>
        /// PickupMethod and ReturnMethod share the CarPickupMethod enum, so both legs draw from the
        /// same set of values.
        /// </summary>
        public CarPickupMethod PickupMethod { get; set;}

        public CarPickupMethod ReturnMethod { get; set; }

    }
}
