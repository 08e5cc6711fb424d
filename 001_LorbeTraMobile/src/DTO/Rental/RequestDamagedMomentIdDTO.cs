/*
 * Same fields as RequestMomentIdDTO: rental request, photo moment, optional mileage and user,
 * declared in the Rental namespace.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class RequestDamagedMomentIdDTO
    {
        public int CarRentalRequestId { get; set; }
        public RentalPhotoMoment RentalPhotoMoment { get; set; }
        public double? Mileage { get; set; }
        public string Username { get; set; }
    }
}
