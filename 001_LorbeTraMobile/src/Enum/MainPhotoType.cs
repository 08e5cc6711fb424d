/*
 * Main photo groups: Exterior is 1 and Interior is 2; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum MainPhotoType
    {
        Exterior = 1,
        Interior = 2
    }
}
