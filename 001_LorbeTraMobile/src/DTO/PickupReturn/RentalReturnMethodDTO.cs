/*
 * Pairs the chosen return method with a delivery option that may be null.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class RentalReturnMethodDTO
    {
        public CarPickupMethod ReturnMethod { get; set; }
        public CarDeliveryOption? CarReturnOption { get; set; }
    }
}
