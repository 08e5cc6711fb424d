namespace LorbeTra.Mobile.DTO.CarModule
{
    /// <summary>
    /// The point around which nearby cars are searched.
    /// </summary>
    public class GetNearbyCarDTO
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
