/*
 * Declares asynchronous voucher calls: latest promos, public and wallet vouchers, redeeming by id,
 * and searching by code.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Voucher;

    public interface IVoucherService
    {
        Task<List<VoucherDTO>> GetLatestPromo();

        Task<List<VoucherDTO>> GetAllPublicVouhcer();

        Task<List<VoucherDTO>> GetUserWalletVoucher();

        Task<bool> RedeemVoucher(int voucherId);

        /// <summary>
        /// A code search returns a list, not a single voucher.
        /// </summary>
        Task<List<VoucherDTO>> SearchVoucherByCode(string code);
    }
}
