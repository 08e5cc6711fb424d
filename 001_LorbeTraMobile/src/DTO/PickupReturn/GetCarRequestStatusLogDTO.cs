/*
 * Query payload naming a rental request, the RentalStatus to look up, and the requesting user.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class GetCarRequestStatusLogDTO
    {
        public int CarRentalRequestId { get; set; }
        public RentalStatus RentalStatus { get; set; }
        public string Username { get; set; }
    }
}
