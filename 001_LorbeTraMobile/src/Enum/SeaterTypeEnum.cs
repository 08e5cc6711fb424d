/*
 * Seating classes numbered 1 to 4; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum SeaterTypeEnum
    {
        Two_Seater = 1,
        Five_Seater = 2,
        Seven_Seater = 3,
        Seven_Plus_Seater = 4,
    }
}
