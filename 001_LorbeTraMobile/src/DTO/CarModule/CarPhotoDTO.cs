/*
 * One car photo, given by URL and tagged with its photo type.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarPhotoDTO
    {
        public string Url { get; set; }
        public CarPhotoType CarPhotoType { get; set; }
    }
}
