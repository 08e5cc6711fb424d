/*
 * Holds one announcement with a title, a short preview text, the full text, a creation time and a
 * display order, plus its contacts and photos.
 */
using System;
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.Announcement
{
    public class AnnouncementDTO
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string PreviewMessage { get; set; }
        public string FullMessage { get; set; }
        public DateTime CreatedAt { get; set; }

        public int DisplayOrder { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so they can be enumerated unless a caller or
        /// deserializer assigns null.
        /// </summary>
        public List<AnnouncementContactDTO> Contacts { get; set; } = new List<AnnouncementContactDTO>();
        public List<AnnouncementMediaDTO> Photos { get; set; } = new List<AnnouncementMediaDTO>();
    }
}
