/*
 * Navigation apps numbered 1 to 3; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum NavigationApp
    {
        Waze = 1,
        GoogleMap = 2,
        AppleMap = 3,
    }
}
