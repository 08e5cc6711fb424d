namespace LorbeTra.Mobile.Enum
{
    /// <summary>
    /// Host-controlled renting state of a car.
    /// </summary>
    public enum CarRentStatus
    {
        NotAvailable = 0, // Owner turn off not available to rent
        AvailableToRent = 1, // Owner wants to rent out
        Renting = 2, // Guest approve and start the journey
    }
}
