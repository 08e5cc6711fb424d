/*
 * Bundles a trip with a flag for its history origin. Without the Fody attribute, its setters raise
 * no change notifications.
 */
using LorbeTra.Mobile.ViewModel.Trips;

namespace LorbeTra.Mobile.ViewModel.Rental
{
    public class ReviewPageViewModel
    {
        public ReviewPageViewModel()
        {
        }

        public bool IsFromHistory { get; set; }

        public TripViewModel TripViewModel { get; set; }
    }
}
