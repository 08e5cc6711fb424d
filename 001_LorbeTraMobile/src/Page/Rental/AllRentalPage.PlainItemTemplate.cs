/*
 * Builds in code the rental list's item template: each item shows a horizontal status row (icon
 * and text), then the car name, plate number, start time and end time, all bound by property name
 * to the item's view model.
 */
using FreshMvvm;
using System.Xml.Serialization;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRentalPage : ContentPage
    {
        private DataTemplate CreateRentalItemTemplate()
        {
            // The factory lambda runs for each item, so every row gets its own views, since one
            // view instance can't sit in several rows.
            return new DataTemplate(() =>
            {
                var statusIcon = new Image();
                // nameof keeps the path in step with renames, but it still resolves against the
                // item's runtime BindingContext.
                statusIcon.SetBinding(Image.SourceProperty, nameof(TripViewModel.RentalDisplayStatusIcon));

                var statusText = new Label();
                statusText.SetBinding(Label.TextProperty, nameof(TripViewModel.RentalDisplayStatusText));

                var carName = new Label();
                carName.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

                var plateNumber = new Label();
                plateNumber.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

                var startTime = new Label();
                startTime.SetBinding(Label.TextProperty, nameof(TripViewModel.StartTime));

                var endTime = new Label();
                endTime.SetBinding(Label.TextProperty, nameof(TripViewModel.EndTime));

                // The outer StackLayout keeps its default vertical orientation, so the fields
                // stack in listed order.
                return new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { statusIcon, statusText }
                        },
                        carName,
                        plateNumber,
                        startTime,
                        endTime
                    }
                };
            });
        }
    }
}
