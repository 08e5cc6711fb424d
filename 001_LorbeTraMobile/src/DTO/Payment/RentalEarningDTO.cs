/*
 * One earning entry for a host: amount, time, guest, car and rental period, plus pickup and return
 * methods, optional delivery and return options and the two addresses.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class RentalEarningDTO
    {
        public decimal Amount { get; set; }
        public DateTime DateTime { get; set; }
        public string GuestName { get; set; }
        public string GuestPhotoUrl { get; set; }
        public string CarDisplayPhotoUrl { get; set; }
        public string CarDisplayName { get; set; }
        public string CarPlateNumber { get; set; }
        public DateTime CarRentFrom { get; set; }
        public DateTime CarRentTo { get; set; }
        public CarPickupMethod PickupMethod { get; set; }
        public CarPickupMethod ReturnMethod { get; set; }
        // When host take the initiative to deliver 
        public CarDeliveryOption ? CarDeliveryOption { get; set; }
        /// <summary>
        /// CarReturnOption is nullable like CarDeliveryOption, so either option may be absent on an
        /// entry.
        /// </summary>
        public CarDeliveryOption ? CarReturnOption { get; set; }
        public string DeliveryAddress { get; set; }
        // When guest take the initiative to return 
        public string PickupAddress { get; set; }
    }
}
