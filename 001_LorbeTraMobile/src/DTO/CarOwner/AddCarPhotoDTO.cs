/*
 * Upload of one car photo as a stream, tagged with its photo type, car and owner username.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class AddCarPhotoDTO
    {
        public int  CarId { get; set; }
        public System.IO.Stream Photo { get; set; }
        public CarPhotoType CarPhotoType { get; set; }
        public string CarOwnerUsername { get; set; }
    }
}
