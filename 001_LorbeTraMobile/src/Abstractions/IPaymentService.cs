/*
 * Declares asynchronous wallet and bill calls: listing wallet transactions and outstanding bills,
 * fetching gateway credentials, and two payment calls that return an int.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Payment;

    public interface IPaymentService
    {
        Task<List<UserWalletTransactionDTO>> GetUserWalletTransaction();

        Task<int> TopupWallet(decimal amount);

        Task<GetPaymentGatewayCredentialDTO> GetPaymentGatewayCredential();

        Task<List<OutstandingPaymentDTO>> GetOutstandingList();

        Task<int> PayOutstandingBill(PayOutstandingBillDTO dto);
    }
}
