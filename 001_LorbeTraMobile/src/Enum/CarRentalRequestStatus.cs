namespace LorbeTra.Mobile.Enum
{
    /// <summary>
    /// All (99) is only a filter and never a stored status.
    /// </summary>
    public enum CarRentalRequestStatus
    {
        Pending = 0,
        Accepted = 1,
        Rejected = 2,
        Completed= 3,
        AutoCancelled = 4, // when guest does not drop off car within grace period
        AdminCancel = 5,
        All = 99 // For Filter Purpose
    }
}
