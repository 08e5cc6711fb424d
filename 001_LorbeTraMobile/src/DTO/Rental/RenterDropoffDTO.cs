/*
 * Uploads one photo of a given CarPhotoType to a rental photo moment, on behalf of a user.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class RenterDropoffDTO
    {
        public string Username { get; set; }
        public int CarRentalPhotoMomentId { get; set; }
        public CarPhotoType CarPhotoType { get; set; }
        public System.IO.Stream Photo { get; set; }
    }
}
