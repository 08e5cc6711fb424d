/*
 * Photo moments 0 to 5, so the default 0 is OwnerDropoff rather than an unset marker.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum RentalPhotoMoment
    {
        OwnerDropoff=0,
        OwnerPickup =1,
        RenterDropoff =2,
        RenterPickup =3,
        DasherDropoff =4,
        DasherPickup = 5
    }
}
