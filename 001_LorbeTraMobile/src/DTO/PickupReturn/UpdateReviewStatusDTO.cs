/*
 * Sets whether one rental request has been reviewed, on behalf of a user.
 */
namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class UpdateReviewStatusDTO
    {
        public int CarRentalRequestId { get; set; }
        public bool IsReviewed { get; set; }
        public string Username { get; set; }
    }
}
