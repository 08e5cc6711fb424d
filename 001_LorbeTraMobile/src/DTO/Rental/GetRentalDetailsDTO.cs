namespace LorbeTra.Mobile.DTO.Rental
{
    /// <summary>
    /// Request body selecting one rental for the given user.
    /// </summary>
    public class GetRentalDetailsDTO
    {
        public int CarRentalRequestId { get; set; }
        public string Username { get; set; }
    }
}
