/*
 * Phone OS kinds: Android is 1 and iOS is 2; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum PhoneOSType
    {
        Android = 1,
        iOS = 2
    }
}
