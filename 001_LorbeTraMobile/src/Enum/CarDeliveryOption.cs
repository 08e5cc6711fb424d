/*
 * Delivery options, where the default 0 is Unknown.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarDeliveryOption
    {
        Unknown = 0,
        OwnerDelivery = 1,
        DasherDelivery = 2
    }
}
