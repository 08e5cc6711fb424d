/*
 * Plain search input: free text plus a StateId that may be null.
 */
namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class SearchStateViewModel
    {
        public string SearchText { get; set; }
        public int? StateId { get; set; }
    }
}
