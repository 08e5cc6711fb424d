/*
 * Carries four flags, one per sign-up document or step, telling whether each has been submitted.
 */
namespace LorbeTra.Mobile.DTO.Auth
{
    public class DocumentSubmissionStatusDTO
    {
        public bool IsPersonalDetailsSubmitted { get; set; }
        public bool IsDrivingLicenseSubmitted { get; set; }
        public bool IsSelfieSubmitted { get; set; }
        public bool IsIcPassportSubmitted { get; set; }
    }
}
