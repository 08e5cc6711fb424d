/*
 * Holds the personal details a user submits: name, IC or passport, address parts, state id, postal
 * code, demographics, license number and expiry, and date of birth. Age, Race and Gender are free
 * strings. The date fields are not nullable, so a field left unset holds DateTime.MinValue instead
 * of null.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class SubmitPersonalDetailDTO
    {

        public string Username { get; set; }


        public string FirstName { get; set; }


        public string LastName { get; set; }


        public string IcPassport { get; set; }


        public string City { get; set; }




        public int StateId { get; set; }




        public string Country { get; set; }




        public string Address { get; set; }




        public string AddressOne { get; set; }




        public string AddressTwo { get; set; }




        /// <summary>
        /// Stored as an int, so leading zeros are not kept: "01234" can only be held as 1234.
        /// </summary>
        public int PostalCode { get; set; }

        public string Age { get; set; }


        public string Race { get; set; }


        public string Gender { get; set; }


        public string LicenseNumber { get; set; }


        /// <summary>
        /// Defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime LicenseExpiryDate { get; set; }




        public DateTime DOB { get; set; }
    }
}
