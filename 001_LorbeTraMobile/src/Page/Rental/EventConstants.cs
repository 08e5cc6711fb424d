namespace LorbeTra.Mobile.Page.Rental
{
    /// <summary>
    /// Names of the analytics events that the pages report.
    /// </summary>
    public static class EventConstants
    {
        public const string RENTAL_SESSION_PAGE = "RentalSessionPage";
    }
}
