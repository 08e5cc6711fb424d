/*
 * Fuel grades numbered 1 to 3; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum FuelTypeEnum
    {
        RON95 = 1,
        RON97 = 2,
        DIESEL = 3,
    }
}
