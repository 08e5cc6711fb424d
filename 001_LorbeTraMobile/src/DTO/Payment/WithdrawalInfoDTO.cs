namespace LorbeTra.Mobile.DTO.Payment
{
    /// <summary>
    /// The owner's bank account for cash-outs. IsVerified is null while it is under review.
    /// </summary>
    public class WithdrawalInfoDTO
    {
        public int Id { get; set; }
        public string BankName { get; set; }
        public string BeneficiaryName { get; set; }
        public string AccountNumber { get; set; }
        public string PhotoUrl { get; set; }
        public bool? IsVerified { get; set; }
    }
}
