/*
 * Complaint text from a user about one rental request.
 */
namespace LorbeTra.Mobile.DTO.Rental
{
    public class SubmitComplaintDTO
    {
        public string Username { get; set; }
        public string Problems { get; set; }
        public int CarRentalRequestId { get; set; }
    }
}
