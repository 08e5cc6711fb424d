/*
 * Builds in code the data template for one trip list item: a padded vertical stack showing car
 * photo, car name, plate, rental period, an owner row and a coloured status badge. Every view
 * binds to a TripViewModel property, using nameof so the paths follow property renames.
 */
using FreshMvvm;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class TripsMainPage : ContentPage
    {
        private static DataTemplate CreateTripItemTemplate()
        {
            // The factory runs once for each item the list creates, so every row gets its own
            // controls, and its bindings resolve against that row's BindingContext.
            return new DataTemplate(() =>
            {
                var carImage = new Image { Aspect = Aspect.AspectFill };
                carImage.SetBinding(Image.SourceProperty, nameof(TripViewModel.CarImageUrl));

                var carNameLabel = new Label { FontAttributes = FontAttributes.Bold };
                carNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

                var plateNumberLabel = new Label();
                plateNumberLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

                var rentalPeriodLabel = new Label();
                rentalPeriodLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarRentalPeriod));

                // The owner photo is fixed at 32 by 32 and cropped to fill, so rows line up
                // whatever the source size.
                var ownerPhoto = new Image { WidthRequest = 32, HeightRequest = 32, Aspect = Aspect.AspectFill };
                ownerPhoto.SetBinding(Image.SourceProperty, nameof(TripViewModel.OwnerPhotoUrl));

                var ownerNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                ownerNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.NameDisplay));

                var statusLabel = new Label();
                statusLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.TripStatus));
                // Both the status text and its colour come from the view model, so a status change
                // restyles the badge with no code here.
                statusLabel.SetBinding(Label.TextColorProperty, nameof(TripViewModel.TripStatusTextColor));

                var statusFrame = new Frame
                {
                    Padding = new Thickness(8, 4),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = statusLabel
                };
                // The background is bound on the frame rather than the label, so the colour also
                // fills the 8 by 4 padding. HorizontalOptions Start keeps the badge from
                // stretching across the row.
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(TripViewModel.TripStatusColor));

                var ownerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { ownerPhoto, ownerNameLabel }
                };

                // The children's order is their top-to-bottom display order.
                return new StackLayout
                {
                    Padding = new Thickness(10),
                    Children =
                    {
                        carImage,
                        carNameLabel,
                        plateNumberLabel,
                        rentalPeriodLabel,
                        ownerLayout,
                        statusFrame
                    }
                };
            });
        }
    }
}
