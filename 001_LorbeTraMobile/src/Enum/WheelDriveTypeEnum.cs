/*
 * Drive types: two-wheel is 1 and four-wheel is 2; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum WheelDriveTypeEnum
    {
        TwoWheel = 1,
        FourWheel = 2
    }
}
