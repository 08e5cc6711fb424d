/*
 * Declares asynchronous fetches of announcement lists, one for renters and one for owners.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Announcement;

    public interface IAnnouncementService
    {
        Task<List<AnnouncementDTO>> GetAllRenterAnnouncement();

        Task<List<AnnouncementDTO>> GetAllOwnerAnnouncement();
    }
}
