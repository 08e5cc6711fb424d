/*
 * Identifies a car and a user as the two inputs of a booked-time query.
 */
namespace LorbeTra.Mobile.DTO.CarModule
{
    public class GetBookedTimeDTO
    {
        public int CarId { get; set; }
        public string Username { get; set; }
    }
}
