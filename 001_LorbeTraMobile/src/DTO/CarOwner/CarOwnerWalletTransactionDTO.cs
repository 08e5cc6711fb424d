/*
 * One wallet movement for an owner, with separate debit and credit amounts, time, status and type;
 * WithdrawalRequestId is nullable, so an entry may carry no withdrawal request.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarOwnerWalletTransactionDTO
    {
        public int Id { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public DateTime TransactAt { get; set; }
        public TransactionStatus TransactionStatus { get; set; }
        public CarOwnerWalletTransactionType CarOwnerWalletTransactionType { get; set; }
        public int? WithdrawalRequestId { get; set; }
    }
}
