namespace LorbeTra.Mobile.DTO.Rental
{
    /// <summary>
    /// Asks for the extension options of one rental on behalf of one user.
    /// </summary>
    public class GetExtensionPeriodDTO
    {
        public int CarRentalRequestId { get; set; }
        public string Username { get; set; }
    }
}
