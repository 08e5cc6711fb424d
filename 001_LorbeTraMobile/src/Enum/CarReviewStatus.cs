/*
 * Implicitly numbered review states: Pending 0, Approved 1, Rejected 2.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarReviewStatus
    {
        Pending,
        Approved,
        Rejected
    }
}
