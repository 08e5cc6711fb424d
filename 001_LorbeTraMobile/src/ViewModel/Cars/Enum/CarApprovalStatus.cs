/*
 * Car approval states 1 to 5; 0 matches none.
 */
namespace LorbeTra.Mobile.ViewModel.Cars.Enum
{
    public enum CarApprovalStatus
    {
        Fail = 1,
        ReadyToList = 2,
        PendingApproval = 3,
        Incompleted = 4,
        Listed = 5
    }
}
