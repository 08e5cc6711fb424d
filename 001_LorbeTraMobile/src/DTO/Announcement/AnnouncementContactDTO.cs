/*
 * Holds one announcement contact: its type, the text to show, and a URL.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Announcement
{
    public class AnnouncementContactDTO
    {
        public ContactType ContactType { get; set; }
        public string Display { get; set; }
        public string Url { get; set; }
    }
}
