/*
 * One user wallet entry with its time, separate debit and credit amounts and transaction type.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class UserWalletTransactionDTO
    {
        public int Id { get; set; }
        public DateTime TransactAt { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public UserWalletTransactionType UserWalletTransactionType { get; set; }
    }
}
