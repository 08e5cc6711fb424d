/*
 * Attaches a photo stream to a complaint identified by its id.
 */
using System.IO;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class SubmitComplaintPhotoDTO
    {
        public Stream Photo { get; set; }
        public int ComplaintId { get; set; }
    }
}
