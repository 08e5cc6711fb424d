/*
 * Carries a user's bank withdrawal details and a photo stream, tied to one Username, for a single
 * submission.
 */
using System.IO;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class AddWithdrawalInfoDTO
    {
        public string BeneficiaryName { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public Stream Photo { get; set; }
        public string Username { get; set; }
    }
}
