namespace LorbeTra.Mobile.DTO.Rental
{
    /// <summary>
    /// Distance is display text; compare cars with the numeric DistanceInKM instead.
    /// </summary>
    public class AvailableCarDTO
    {
        public int CarId { get; set; }
        public string CoverPhotoUrl { get; set; }
        public string PlateNumber { get; set; }
        public string DisplayName { get; set; }
        public string Distance { get; set; }
        public decimal HourRate { get; set; }
        public double Rating { get; set; }
        public double DistanceInKM { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
    }
}
