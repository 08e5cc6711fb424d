/*
 * Fulfilment stages where Pending is 0 and numbering skips 1, so no member has value 1.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarRentalFulfillmentStatus
    {
        Pending = 0,
        DasherPickingUp=2,
        DasherDroppingOff=3,
        DasherCompleteDropOff=4,
        OwnerDroppingOff =5,
        OwnerCompleteDropOff=6,
        DasherReturning=7,
        GuestReturning=8
    }
}
