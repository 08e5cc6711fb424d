/*
 * Address text with non-nullable coordinates, unlike the nullable latitude and longitude in
 * LocationDTO.
 */
namespace LorbeTra.Mobile.DTO.Rental
{
    public class SimpleLocationDTO
    {
        public string FullAddress { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
