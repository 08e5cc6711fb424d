/*
 * A wallet top-up: username, decimal amount and the chosen iPay88 payment id.
 */
using LorbeTra.Mobile.Enum.ipay88;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class TopupWalletDTO
    {
        public string Username { get; set; }
        public decimal TopupAmount { get; set; }
        public iPay88PaymentIdEnum iPay88PaymentIdEnum { get; set; }
    }
}
