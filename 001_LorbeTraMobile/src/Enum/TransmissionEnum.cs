/*
 * Transmission kinds: Manual is 1 and Auto is 2; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum TransmissionEnum
    {
        Manual = 1,
        Auto = 2
    }
}
