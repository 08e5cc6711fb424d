/*
 * Identifies one rental request and the user asking for its status.
 */
namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class GetRentalStatusDTO
    {
        public int CarRentalRequestId { get; set; }
        public string Username { get; set; }
    }
}
