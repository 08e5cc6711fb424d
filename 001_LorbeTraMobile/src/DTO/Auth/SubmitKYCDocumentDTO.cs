/*
 * Holds the foreigner flag and seven image streams for a KYC submission. The class has no
 * disposal, so whoever opens the streams must close them.
 */
using System.IO;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class SubmitKYCDocumentDTO
    {
        public bool IsForeigner { get; set; }
        public Stream ICPassportFront { get; set; }
        public Stream ICPassportBack { get; set; }
        public Stream LicenseFront { get; set; }
        public Stream LicenseBack { get; set; }
        public Stream SelfieWithICPassport { get; set; }
        public Stream SelfieWithLicense { get; set; }
        public Stream SelfieOnly { get; set; }
    }
}
