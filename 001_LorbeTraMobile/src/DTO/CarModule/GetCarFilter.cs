namespace LorbeTra.Mobile.DTO.CarModule
{
    /// <summary>
    /// Filter sent when listing available cars.
    /// </summary>
    public class GetCarFilter
    {
    }
}
