/*
 * One notification: its id, title, message text, NotificationType and creation time.
 */
using LorbeTra.Mobile.Enum;
using System;

namespace LorbeTra.Mobile.DTO.Shared
{
    public class NotificationDTO
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public NotificationType NotificationType { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
