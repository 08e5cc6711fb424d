namespace LorbeTra.Mobile.DTO.CarModule
{
    /// <summary>
    /// A category or airport tag to list cars by.
    /// </summary>
    public class GetCarByTagDTO
    {
        public string Tag { get; set; }
    }
}
