/*
 * Holds one announcement photo URL and its display order.
 */
namespace LorbeTra.Mobile.DTO.Announcement
{
    public class AnnouncementMediaDTO
    {
        public string Url
        {
            get; set;
        }

        public int DisplayOrder { get; set; }        
    }
}
