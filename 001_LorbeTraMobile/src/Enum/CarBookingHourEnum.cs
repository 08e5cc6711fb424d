/*
 * Booking modes starting at 1, so a default 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarBookingHourEnum
    {
        HOURLY = 1,
        DAILY = 2,
        RUSH = 3
    }
}
