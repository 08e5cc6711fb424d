/*
 * Count of cars in one city, with the city's id and name.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CityCarNumberDTO
    {
        public int NumberOfCars { get; set; }
        public int CityId { get; set; }
        public string CityName { get; set; }
    }
}
