/*
 * Profile summary of the guest on one rental request: initial name, image, IcPassport, rental
 * count, rating and reviews, with the review list started empty by the constructor.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class GuestProfileReviewDTO
    {
        public GuestProfileReviewDTO()
        {
            Reviews = new List<CarReviewDTO>();
        }

        public int CarRentalRequestId { get; set; }
        public string GuestInitialName { get; set; }
        public string GuestImageUrl { get; set; }
        public string IcPassport { get; set; }
        public int TotalRent { get; set; }
        public double Rating { get; set; }

        public List<CarReviewDTO> Reviews { get; set; }
    }
}
