/*
 * Rental roles numbered 1 to 3; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum RentalRole
    {
        Guest = 1,
        Host = 2,
        Dasher = 3
    }
}
