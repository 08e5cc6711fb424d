/*
 * A person's display name, initial, phone number and photo URL.
 */
namespace LorbeTra.Mobile.DTO.Shared
{
    public class ProfileDetailDTO
    {
        public string Name { get; set; }
        public string Initial { get; set; }
        public string PhoneNumber { get; set; }
        public string PhotoUrl { get; set; }
    }
}
