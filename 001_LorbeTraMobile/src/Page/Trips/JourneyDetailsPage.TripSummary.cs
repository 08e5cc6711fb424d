/*
 * Builds a vertical stack of labels that show a trip's start and end times, mileage and fee
 * breakdown. Each label's text is bound by path to the binding context it inherits from the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using LorbeTra.Mobile.PageModel.Trips;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class JourneyDetailsPage : ContentPage
    {
        private static View CreateTripSummary()
        {
            // The children appear top to bottom in the order listed. Each call returns a new
            // layout.
            return new StackLayout
            {
                Children =
                {
                    CreateBoundLabel("TripViewModel.StartTime"),
                    CreateBoundLabel("TripViewModel.EndTime"),
                    CreateBoundLabel("TripDetail.MileageTravelled"),
                    CreateBoundLabel("TripDetail.GrandTotal"),
                    CreateBoundLabel("TripDetail.EntryFee"),
                    CreateBoundLabel("TripDetail.TravelFee"),
                    CreateBoundLabel("TripDetail.DeliveryFee"),
                    CreateBoundLabel("TripDetail.TimeExtensionFee"),
                    CreateBoundLabel("TripDetail.SCDW"),
                    CreateBoundLabel("TripDetail.LateReturnPenalty"),
                    CreateBoundLabel("TripDetail.ExcessTravelMileage")
                }
            };
        }

        private static Label CreateBoundLabel(string path)
        {
            var label = new Label();
            // The path is resolved against the label's inherited BindingContext. There is no
            // converter or StringFormat, so values appear in their default string form.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
