/*
 * Adds no state or behaviour of its own; everything comes from BasePageModel.
 */
namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class BookingTncPageModel : BasePageModel
    {
        public BookingTncPageModel()
        {
        }
    }
}
