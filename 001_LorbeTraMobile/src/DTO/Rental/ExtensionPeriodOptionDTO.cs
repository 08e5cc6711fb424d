namespace LorbeTra.Mobile.DTO.Rental
{
    /// <summary>
    /// ExtensionMinutes is whole minutes, for example 90 for an hour and a half.
    /// </summary>
    public class ExtensionPeriodOptionDTO
    {
        public string Display { get; set; }
        public decimal Price { get; set; }
        public int ExtensionMinutes { get; set; }
    }
}
