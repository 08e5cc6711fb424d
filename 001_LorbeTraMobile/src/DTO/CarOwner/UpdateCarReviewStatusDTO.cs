/*
 * Carries a new review status for one car, with the acting username.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class UpdateCarReviewStatusDTO
    {
        public int CarId { get; set; }
        public CarReviewStatus ReviewStatus { get; set; }
        public string Username { get; set; }
    }
}
