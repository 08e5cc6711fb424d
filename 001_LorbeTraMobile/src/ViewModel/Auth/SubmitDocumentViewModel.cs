/*
 * Plain holder of four completion flags alongside the personal-detail and document DTOs.
 */
using LorbeTra.Mobile.DTO.Auth;

namespace LorbeTra.Mobile.ViewModel.Auth
{
    public class SubmitDocumentViewModel
    {
        public bool PersonalDetailsSubmitted { get; set; }
        public bool IsDrivingLicenseSubmitted { get; set; }
        public bool IsIcPassportSubmitted { get; set; }
        public bool SelfieSubmitted { get; set; }
        /// <summary>
        /// Both DTOs start as fresh instances, so callers can fill fields without null checks.
        /// </summary>
        public SubmitPersonalDetailDTO DetailDTO { get; set; } = new SubmitPersonalDetailDTO();
        public SubmitKYCDocumentDTO Documents { get; set; } = new SubmitKYCDocumentDTO();
    }
}
