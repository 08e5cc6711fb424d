/*
 * Car document kinds numbered from 1; 0 matches no member.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarDocumentType
    {
        CarGrant = 1,
        RoadTax = 2,
        Insurance = 3
    }
}
