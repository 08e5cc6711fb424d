/*
 * A user's text review and numeric rating for one rental request.
 */
namespace LorbeTra.Mobile.DTO.Rental
{
    public class SubmitReviewDTO
    {
        public int CarRentalRequestId { get; set; }
        public string Review { get; set; }
        public double Rating { get; set; }
        public string Username { get; set; }
    }
}
