/*
 * A state's numeric id and display name.
 */
namespace LorbeTra.Mobile.DTO.Shared
{
    public class StateDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
