namespace LorbeTra.Mobile.DTO.Rental
{
    /// <summary>
    /// Request body naming the rental the renter confirms as picked up.
    /// </summary>
    public class ConfirmRenterPickupDTO
    {
        public string Username { get; set; }
        public int CarRentalRequestId { get; set; }
    }
}
