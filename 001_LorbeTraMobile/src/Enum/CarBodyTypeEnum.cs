/*
 * Vehicle body types; Unknown is 0, so an unset value reads as Unknown.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarBodyTypeEnum
    {
        Unknown = 0,
        SUV = 1,
        Sedan = 2,
        Hatchback = 3,
        MPV = 4, // MPV / Minivan
        Coupe = 5,
        PickupTruck = 6,
        Van = 7,
        Bus = 8,
        Lorry = 9
    }
}
