/*
 * Count of cars in one state, with the state's id and name.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class StateCarNumberDTO
    {
        public int NumberOfCars { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
    }
}
