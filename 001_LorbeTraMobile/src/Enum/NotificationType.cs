/*
 * Notification kinds numbered 1 to 34 without gaps; 0 matches none, so an unset value maps to no
 * kind.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum NotificationType
    {
        /// <summary>
        /// Each value is explicit, so a new member continuing from 35 leaves every existing number
        /// unchanged.
        /// </summary>
        RentalRequest = 1,
        CarRegistrationSuccessful = 2,
        CarRegistrationFail = 3,
        DeviceInstallationSuccessful = 4,
        CarDelivered = 5,
        CarPickup = 6,
        BookingSuccessfully = 7,
        BookingFailed = 8,
        DasherFound = 9,
        Broadcast = 10,
        TopupSuccess = 11,
        JobEarning = 12,
        WithdrawalApproved = 13,
        WithdrawalRejected = 14,
        ClaimApprove = 15,
        ClaimRejected = 16,
        JobCancelled = 17,
        KYCApproved = 18,
        KYCRejected = 19,
        DasherApplicationApproved = 20,
        AutoCancelRefund = 21,
        DeliveryAutoCancel = 22,
        HostRejectBooking = 23,
        RefundDeposit = 24,
        HostEarningCredited = 25,
        OutstandingBillPaymentReceive = 26,
        NewPenalty = 27,
        Refund = 28,
        TimeExtendSuccess = 29,
        DeliveryJobCancelled = 30,
        BankRejected = 31,
        BankApproved = 32,
        AdminDeductPocket = 33,
        AdminTopupPocket = 34
    }
}
