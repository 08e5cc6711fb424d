/*
 * A single car spec entry, as an identifier and a name.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarSpecDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
