/*
 * User document and selfie image kinds numbered 1 to 7; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum UserDocumentType
    {
        CarLicenseFront = 1,
        CarLicenseBack = 2,
        IcPassportFront = 3,
        IcPassportBack = 4,
        SelfieWithIcPassport = 5,
        SelfieWithCarLicense = 6,
        SelfieOnly = 7,
    }
}
