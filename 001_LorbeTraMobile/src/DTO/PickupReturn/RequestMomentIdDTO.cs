/*
 * Asks for a photo moment on a rental request for a user, with an optional mileage reading.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class RequestMomentIdDTO
    {
        public int CarRentalRequestId { get; set; }
        public RentalPhotoMoment RentalPhotoMoment { get; set; }
        public double? Mileage { get; set; }
        public string Username { get; set; }
    }
}
