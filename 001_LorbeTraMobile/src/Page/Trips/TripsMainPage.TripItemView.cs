/*
 * Builds, in code, one trip card as a view tree whose labels and images are bound by property-name
 * strings to TripViewModel members, so the card shows data from whatever BindingContext the
 * returned view receives. FindResource supplies the shared colour and style resources, looking in
 * the page first and then in the application. The card stacks a car row (photo, name, plate badge,
 * rental period) above an owner row (avatar, name, coloured status badge), all wrapped in a
 * shadowed, rounded container.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class TripsMainPage : ContentPage
    {
        /// <summary>
        /// Page-level resources take precedence over application-level ones with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The indexer throws if the key exists in neither dictionary, and the callers' casts
            // to Color or Style throw if the resource has a different type.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call creates a fresh set of views, so every card owns its own controls.
        /// </summary>
        private View CreateTripItemView()
        {
            // DownsampleToViewSize decodes the image at the size of the view rather than at full
            // resolution, and AspectFill crops it to fill the 60x60 tile.
            var carImage = new CachedImage
            {
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            carImage.SetBinding(CachedImage.SourceProperty, nameof(TripViewModel.CarImageUrl));

            // The coloured grid behind the image shows while the image is loading or when no image
            // is set.
            var carImageGrid = new Grid
            {
                BackgroundColor = (Color)FindResource("PrimaryBackgroundColor")
            };
            carImageGrid.Children.Add(carImage);

            // A 60x60 box with a 4-unit radius gives a rounded square.
            var carImageCake = new PancakeView
            {
                CornerRadius = new CornerRadius(4),
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)FindResource("ShadowCake"),
                Content = carImageGrid
            };

            var carNameLabel = new Label
            {
                FontSize = 13,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "LightPoppins",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            carNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

            var plateLabel = new Label
            {
                FontFamily = "RegularPoppins",
                TextColor = Color.White,
                FontSize = 12
            };
            plateLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

            // Black padded pill holding the white plate text, placed beside the car name.
            var plateCake = new PancakeView
            {
                CornerRadius = new CornerRadius(5),
                BackgroundColor = Color.Black,
                Padding = new Thickness(5, 2, 5, 2),
                Content = plateLabel
            };

            var carNameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            carNameStack.Children.Add(carNameLabel);
            carNameStack.Children.Add(plateCake);

            // The top margin of 8 separates the rental period from the name row, because the
            // enclosing stack uses zero spacing.
            var rentalPeriodLabel = new Label
            {
                FontFamily = "LightPoppins",
                FontSize = 13,
                TextColor = Color.FromHex("#888888"),
                Margin = new Thickness(0, 8, 0, 0)
            };
            rentalPeriodLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarRentalPeriod));

            var carInfoStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            carInfoStack.Children.Add(carNameStack);
            carInfoStack.Children.Add(rentalPeriodLabel);

            // Horizontal row: the fixed-width image on the left and the text column filling the
            // rest.
            var carStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(15)
            };
            carStack.Children.Add(carImageCake);
            carStack.Children.Add(carInfoStack);

            var ownerImage = new CachedImage
            {
                DownsampleToViewSize = true,
                HeightRequest = 40,
                WidthRequest = 40,
                Aspect = Aspect.AspectFill
            };
            ownerImage.SetBinding(CachedImage.SourceProperty, nameof(TripViewModel.OwnerPhotoUrl));

            var ownerImageGrid = new Grid
            {
                BackgroundColor = (Color)FindResource("PrimaryBackgroundColor")
            };
            ownerImageGrid.Children.Add(ownerImage);

            // A 20-unit radius on a 40x40 box makes the avatar a circle.
            var ownerImageCake = new PancakeView
            {
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("ShadowCake"),
                Content = ownerImageGrid
            };
            // Column placement is an attached property, so it can be set before the view is added
            // to the grid.
            Grid.SetColumn(ownerImageCake, 0);

            var ownerNameLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 14,
                FontFamily = "RegularPoppins",
                VerticalOptions = LayoutOptions.Center
            };
            ownerNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.NameDisplay));
            Grid.SetColumn(ownerNameLabel, 1);

            // Text and text colour are both bound, so each trip status can carry its own
            // foreground colour.
            var statusLabel = new Label
            {
                FontFamily = "RegularPoppins",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 4, 10, 4)
            };
            statusLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.TripStatus));
            statusLabel.SetBinding(Label.TextColorProperty, nameof(TripViewModel.TripStatusTextColor));

            // The frame's zero padding means the label's 10/4 margin alone sets the badge size,
            // and a radius of 13 rounds its ends.
            var statusFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 13,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HasShadow = false,
                Content = statusLabel
            };
            // The badge background is bound separately from the text colour, so the two can be set
            // independently for each status.
            statusFrame.SetBinding(VisualElement.BackgroundColorProperty, nameof(TripViewModel.TripStatusColor));
            Grid.SetColumn(statusFrame, 2);

            // Auto, Star, Auto columns: the avatar and badge take only the width they need, and
            // the name column absorbs all remaining width, which pushes the badge to the right
            // edge.
            var ownerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Padding = new Thickness(15, 10, 15, 10)
            };
            ownerGrid.Children.Add(ownerImageCake);
            ownerGrid.Children.Add(ownerNameLabel);
            ownerGrid.Children.Add(statusFrame);

            // Vertical stack: the car row above the owner row inside the card.
            var contentStack = new StackLayout();
            contentStack.Children.Add(carStack);
            contentStack.Children.Add(ownerGrid);

            // The outer card applies the shared shadow style with a light background and a small
            // corner radius.
            var cardCake = new PancakeView
            {
                Style = (Style)FindResource("ShadowCake"),
                CornerRadius = new CornerRadius(2),
                BackgroundColor = Color.FromHex("#FAFAFA"),
                Content = contentStack
            };

            // The padding of 10 on a page-coloured background leaves a visible gap around the
            // card, so the shadow is not clipped against neighbouring items.
            var root = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = (Color)FindResource("PrimaryBackgroundColor")
            };
            root.Children.Add(cardCake);

            return root;
        }
    }
}
