/*
 * Rental lifecycle states where only NotFound is explicit at 0; the rest count up in declaration
 * order to 19.
 */
namespace LorbeTra.Mobile.Enum
{
    // Do not amend the arrangement
    // As every state change references the number
    public enum RentalStatus
    {
        NotFound = 0,
        New,
        DasherFound,
        DasherDepartedToHost,
        HostDeparted,
        HostDropOffQRScanned,
        HostUploadedDropOffPhoto,
        DasherStartDelivering,
        DasherDropOffQRScanned,
        DasherUploadedDropOffPhoto,
        RentalSessionStart,
        RentalSessionEnd,
        DasherStartReturning,
        GuestDropOffQRScanned,
        GuestUploadedDropOffPhoto,
        /// <summary>
        /// Completed is 15 and four more states follow it, so a larger value alone does not show a
        /// later state.
        /// </summary>
        Completed,
        NoDasher,
        DasherReturnDropOffQRScanned,
        DasherReturnUploadedDropOffPhoto,
        DasherDepartedToGuest
    }
}
