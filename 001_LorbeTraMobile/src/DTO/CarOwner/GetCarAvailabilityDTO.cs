/*
 * Identifies a car and a username for an availability lookup.
 */
namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class GetCarAvailabilityDTO
    {
        public int CarId { get; set; }
        public string Username {get; set; }
    }
}
