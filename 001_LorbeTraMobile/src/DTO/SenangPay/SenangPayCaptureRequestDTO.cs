/*
 * Names a preauth_id to capture, together with a hash field.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayCaptureRequestDTO
    {
        public string preauth_id { get; set; }
        public string hash { get; set; }
    }
}
