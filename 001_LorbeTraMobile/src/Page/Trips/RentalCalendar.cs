namespace LorbeTra.Mobile.Page.Trips
{
    /// <summary>
    /// The rental calendar that a caller may hand to ExtendRentalPeriodPage along with its page
    /// model; the page takes it but reads nothing from it.
    /// </summary>
    public class RentalCalendar
    {
    }
}
