/*
 * Builds the trip list row template: an icon-and-status line stacked above the car name, plate
 * number and rental period, each bound by name to the row's trip view model.
 */
using FreshMvvm;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripsMainPage : ContentPage
    {
        private static DataTemplate CreateTripItemTemplate()
        {
            // The factory is invoked whenever a row's content is created, so each row gets its own
            // controls bound to that row's item.
            return new DataTemplate(() =>
            {
                var statusIcon = new Image();
                // nameof ties the binding path to the property, so a rename stays in sync.
                statusIcon.SetBinding(Image.SourceProperty, nameof(TripViewModel.TripDisplayStatusIcon));

                var statusText = new Label();
                statusText.SetBinding(Label.TextProperty, nameof(TripViewModel.TripDisplayStatusText));

                var carName = new Label();
                carName.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

                var plateNumber = new Label();
                plateNumber.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

                var rentalPeriod = new Label();
                rentalPeriod.SetBinding(Label.TextProperty, nameof(TripViewModel.CarRentalPeriod));

                var statusRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { statusIcon, statusText }
                };

                // The default vertical orientation stacks the status line above the car details.
                return new StackLayout
                {
                    Children = { statusRow, carName, plateNumber, rentalPeriod }
                };
            });
        }
    }
}
