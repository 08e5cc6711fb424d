/*
 * Moves a rental request to a new RentalStatus, carrying a QRCode string, the acting user and
 * their RentalRole.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class UpdateRentalDTO
    {
        public string QRCode { get; set; }
        public RentalStatus RentalStatus { get; set; }
        public string Username { get; set; }
        public RentalRole RentalRole { get; set; }
        public int CarRentalRequestId { get; set; }
    }
}
