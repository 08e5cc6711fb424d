/*
 * Requests extending a rental by ExtensionMinute minutes, carrying the total price to pay and the
 * chosen PaymentMethod.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class SubmitExtendRentalPeriodDTO
    {
        public int CarRentalRequestId { get; set; }
        public string Username { get; set; }

        public decimal TotalPrice { get; set; } // grand total
        public int ExtensionMinute { get; set; }
        public PaymentMethod PaymentMethod { get; set; }

    }
}
