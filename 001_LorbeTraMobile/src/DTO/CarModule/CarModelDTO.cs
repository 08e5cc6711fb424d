/*
 * A car model as an identifier and a display name.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarModelDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
