/*
 * Links one stored car document by URL to its document type.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarDocumentDTO
    {
        public string Url { get; set; }
        public CarDocumentType CarDocumentType { get; set; }
    }
}
