/*
 * Holds a user's license number and expiry date for an update.
 */
using System;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class UpdateLicenseDTO
    {
        public string LicenseNumber { get; set; }
        public DateTime LicenseExpiryDate { get; set; }
        public string Username { get; set; }
    }
}
