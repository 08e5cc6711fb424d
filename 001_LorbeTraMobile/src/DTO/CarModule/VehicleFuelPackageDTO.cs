/*
 * A fuel package: a distance in kilometres, a decimal price and a unit count.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class VehicleFuelPackageDTO
    {
        public int Id { get; set; }
        public double Kilometer { get; set; }
        public decimal Price { get; set; }
        public int Unit { get; set; }
    }
}
