/*
 * Upload of one car document: the image stream, its document type, optional document and expiry
 * dates, and the car and owner it belongs to.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class AddCarDocumentDTO
    {
        public int CarId { get; set; }
        public System.IO.Stream Photo { get; set; }   
        public CarDocumentType CarDocumentType { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? ExpiredDate { get; set; }
        public string CarOwnerUsername { get; set; }
    }
}
