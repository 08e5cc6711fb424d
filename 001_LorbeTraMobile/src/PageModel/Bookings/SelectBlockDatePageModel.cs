/*
 * Declares an internal page model class that holds no state and performs no work.
 */
namespace LorbeTra.Mobile.PageModel.Bookings
{
    class SelectBlockDatePageModel
    {
        public SelectBlockDatePageModel()
        {
        }
    }
}
