/*
 * Declares two asynchronous lookups that each return a list of announcements, one for owners and
 * one for renters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LorbeTra.Mobile.DTO.Announcement;

namespace LorbeTra.Mobile.Abstractions
{
    public interface IAnnouncementService
    {
        Task<List<AnnouncementDTO>> GetAllOwnerAnnouncement();
        Task<List<AnnouncementDTO>> GetAllRenterAnnouncement();
    }
}
