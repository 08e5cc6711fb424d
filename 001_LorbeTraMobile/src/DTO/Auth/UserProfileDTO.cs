/*
 * Holds the profile fields shown for a user. DOB and LicenseExpiryDate are nullable and may be
 * absent, while JoinedDate always has a value.
 */
using System;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class UserProfileDTO
    {
        public string PhotoUrl { get; set; }

        public string Name { get; set; }

        public DateTime? DOB { get; set; }

        public LocationDTO Address { get; set; }

        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        public DateTime JoinedDate { get; set; }

        public bool IsVerified { get; set; }

        public bool IsActive { get; set; }

        public DateTime? LicenseExpiryDate { get; set; }

        
    }
}
