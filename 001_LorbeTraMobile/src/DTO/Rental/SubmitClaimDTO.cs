/*
 * Litre-based claim on a rental with a photo stream. TotalClaim is a separate field and is not
 * derived here from Litre and PricePerLitre.
 */
using System.IO;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class SubmitClaimDTO
    {
        public int CarRentalRequestId { get; set; }
        public double Litre { get; set; }
        public decimal PricePerLitre { get; set; }
        public decimal TotalClaim { get; set; }
        public Stream Photo { get; set; }
        public string Username { get; set; }
    }
}
