/*
 * Lookup of a user's trips for a single CarRentalRequestStatus.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class RenterGetTripDTO
    {
        public string Username { get; set; }
        public CarRentalRequestStatus CarRentalRequestStatus { get; set; }
    }
}
