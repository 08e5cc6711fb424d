/*
 * An owner's available balance together with a list of wallet transactions, which the constructor
 * starts empty.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarOwnerWalletDTO
    {
        public CarOwnerWalletDTO()
        {
            WalletTransactions = new List<CarOwnerWalletTransactionDTO>();
        }
        public decimal AvailableBalance { get; set; }
        public List<CarOwnerWalletTransactionDTO> WalletTransactions { get; set; }
    }
}
