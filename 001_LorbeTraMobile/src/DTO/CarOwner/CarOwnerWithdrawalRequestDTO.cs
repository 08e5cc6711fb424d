/*
 * Bank details of a withdrawal request, whether it is processed and its status; ProccessedAt is
 * nullable, so a request can carry no processing time.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarOwnerWithdrawalRequestDTO
    {
        public string BeneficiaryName { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public bool IsProcessed { get; set; }
        public DateTime? ProccessedAt { get; set; }
        public TransactionStatus TransactionStatus { get; set; }
    }
}
