namespace LorbeTra.Mobile.Enum
{
    /// <summary>
    /// How a guest receives the car.
    /// </summary>
    public enum CarPickupMethod
    {
        SelfPickup = 1,
        Delivery = 2,
        EHailing = 3
    }
}
