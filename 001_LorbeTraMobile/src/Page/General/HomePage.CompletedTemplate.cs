/*
 * Builds in code the card shown for each completed trip on the home page, exposed as a
 * DataTemplate whose factory makes a new view tree for every item. The card stacks a customer
 * header (photo, name, status badge), a car block (image, name, plate, rental period), a thin
 * separator and a two-by-two grid of delivery and return methods. Colours and styles are fetched
 * by key through GetResource, which looks in the page's resources first and then the
 * application's. Labels and images bind to properties of the trip item, while the tap command is
 * taken from the view model behind CompletedSL.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The getter builds a new DataTemplate on every read, and the template calls
        /// CreateCompletedTripCard for each item it realizes, so no two cards share views or
        /// bindings.
        /// </summary>
        public DataTemplate CompletedTripTemplate => new DataTemplate(CreateCompletedTripCard);

        /// <summary>
        /// Because of the short-circuiting ||, a key found in the page's resources hides the same
        /// key in the application's. A key found in neither gives default(T), which is null for
        /// Style. A value stored under the key with a different type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value) || Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        private View CreateCompletedTripCard()
        {
            // The root grid puts a 5-unit border in the background colour around the card, and its
            // single auto-height row lets the grid's height follow the card.
            var root = new Grid
            {
                Padding = new Thickness(5),
                BackgroundColor = GetResource<Color>("PrimaryBackgroundColor"),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };

            var requestCard = new PancakeView
            {
                StyleId = "RequestCard",
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("PrimaryBackgroundColor"),
                Style = GetResource<Style>("ShadowCake")
            };

            var tapGesture = new TapGestureRecognizer();
            // The explicit source makes the path resolve from CompletedSL's BindingContext, the
            // page-level view model. Without it, the path would resolve against the trip item and
            // find no command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectCompletedListCommand", source: CompletedSL));
            // The path "." binds to the card's own binding context, so the command receives the
            // tapped trip item as its parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            requestCard.GestureRecognizers.Add(tapGesture);

            var content = new StackLayout { Spacing = 10 };

            // Customer header
            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(45) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // A 40 by 40 view with corner radius 20, half its side, draws as a circle centred in
            // the 45-unit first header column.
            var customerPhotoCake = new PancakeView
            {
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("ShadowCake")
            };
            var customerPhotoGrid = new Grid { BackgroundColor = GetResource<Color>("PrimaryBackgroundColor") };
            // DownsampleToViewSize tells FFImageLoading to decode the photo at the displayed size
            // instead of the full source resolution, which keeps per-card memory small in long
            // lists.
            var customerPhoto = new CachedImage
            {
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            customerPhoto.SetBinding(CachedImage.SourceProperty, "CustomerPhotoUrl");
            customerPhotoGrid.Children.Add(customerPhoto);
            customerPhotoCake.Content = customerPhotoGrid;
            header.Children.Add(customerPhotoCake);

            var customerNameLabel = new Label { Style = GetResource<Style>("TertiaryText") };
            customerNameLabel.SetBinding(Label.TextProperty, "CustomerName");
            customerNameLabel.TextColor = GetResource<Color>("PrimaryTextColor");
            Grid.SetColumn(customerNameLabel, 1);
            header.Children.Add(customerNameLabel);

            // The badge sits in the auto-width third column, and EndAndExpand pushes it to the
            // right edge. Its fill, text and text colour all come from the item, through
            // TripStatusColor, TripStatus and TripStatusTextColor.
            var statusFrame = new Frame
            {
                Padding = new Thickness(10, 5),
                HasShadow = false,
                CornerRadius = 15f,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "TripStatusColor");
            Grid.SetColumn(statusFrame, 2);
            var statusLabel = new Label();
            statusLabel.SetBinding(Label.TextProperty, "TripStatus");
            statusLabel.Style = GetResource<Style>("TertiaryText");
            statusLabel.SetBinding(Label.TextColorProperty, "TripStatusTextColor");
            statusFrame.Content = statusLabel;
            header.Children.Add(statusFrame);

            content.Children.Add(header);

            // Car details
            var carGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(75) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 0
            };

            var carImageCake = new PancakeView
            {
                CornerRadius = new CornerRadius(5),
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("ShadowCake")
            };
            // Spanning both rows keeps the car image beside the name-and-plate row and the period
            // row, both of which sit in column 1.
            Grid.SetRowSpan(carImageCake, 2);
            var carImageGrid = new Grid { BackgroundColor = GetResource<Color>("PrimaryBackgroundColor") };
            var carImage = new CachedImage
            {
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFill
            };
            carImage.SetBinding(CachedImage.SourceProperty, "CarImageUrl");
            carImageGrid.Children.Add(carImage);
            carImageCake.Content = carImageGrid;
            carGrid.Children.Add(carImageCake);

            var carInfo = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(carInfo, 1);

            var carNameLabel = new Label();
            carNameLabel.SetBinding(Label.TextProperty, "CarDisplayName");
            carNameLabel.Style = GetResource<Style>("PlacholderColor");
            carNameLabel.TextColor = GetResource<Color>("PrimaryTextColor");
            carInfo.Children.Add(carNameLabel);

            // The plate badge uses the text and background colours the other way round:
            // PrimaryTextColor fills the frame and PrimaryBackgroundColor colours the plate text.
            var plateFrame = new Frame
            {
                Padding = new Thickness(5, 2),
                VerticalOptions = LayoutOptions.Center,
                HasShadow = false,
                BackgroundColor = GetResource<Color>("PrimaryTextColor")
            };
            var plateLabel = new Label();
            plateLabel.SetBinding(Label.TextProperty, "PlateNumber");
            plateLabel.Style = GetResource<Style>("TertiaryText");
            plateLabel.TextColor = GetResource<Color>("PrimaryBackgroundColor");
            plateFrame.Content = plateLabel;
            carInfo.Children.Add(plateFrame);

            carGrid.Children.Add(carInfo);

            var periodLabel = new Label
            {
                FontSize = 11,
                Style = GetResource<Style>("PlacholderColor"),
                TextColor = GetResource<Color>("PrimaryTextColor")
            };
            Grid.SetColumn(periodLabel, 1);
            Grid.SetRow(periodLabel, 1);
            // The period is one label made of three spans: the formatted start, a literal " - "
            // and the formatted end. Each time span re-renders when its own property changes.
            var period = new FormattedString();
            var startSpan = new Span();
            // hh is the 12-hour clock and tt the AM/PM designator. A start of 14:30 on 5 March
            // renders roughly as "05 Mar, 02:30PM" in an English culture, and month names follow
            // the current culture.
            startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", stringFormat: "{0:dd MMM, hh:mmtt }"));
            period.Spans.Add(startSpan);
            period.Spans.Add(new Span { Text = " - " });
            var endSpan = new Span();
            endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", stringFormat: "{0: dd MMM, hh:mmtt}"));
            period.Spans.Add(endSpan);
            periodLabel.FormattedText = period;
            carGrid.Children.Add(periodLabel);

            content.Children.Add(carGrid);

            // A 1-unit-high BoxView stretched across the card acts as a horizontal divider between
            // the car block and the methods grid.
            var separator = new BoxView
            {
                BackgroundColor = GetResource<Color>("TertiaryBackgroundColor"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            content.Children.Add(separator);

            // Delivery and return methods
            var methodGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0
            };

            // The methods grid has two equal rows and columns: titles go in row 0 and bound values
            // in row 1, with pickup in column 0 and return in column 1. Each title is resolved by
            // calling the TranslateExtension's ProvideValue directly, outside XAML, and casting
            // the result to string.
            var pickupTitleLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "CarDeliveryMethod" }.ProvideValue(null),
                FontSize = 11,
                Style = GetResource<Style>("PlacholderColor")
            };
            methodGrid.Children.Add(pickupTitleLabel);

            var pickupMethodLabel = new Label();
            pickupMethodLabel.SetBinding(Label.TextProperty, "DisplayPickupMethod");
            pickupMethodLabel.FontSize = 11;
            // Without SetColumn the label stays in column 0, under the pickup title.
            Grid.SetRow(pickupMethodLabel, 1);
            pickupMethodLabel.Style = GetResource<Style>("SecondaryText");
            methodGrid.Children.Add(pickupMethodLabel);

            var returnTitleLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "CarDeliveryMethod" }.ProvideValue(null),
                FontSize = 11
            };
            Grid.SetColumn(returnTitleLabel, 1);
            returnTitleLabel.Style = GetResource<Style>("PlacholderColor");
            methodGrid.Children.Add(returnTitleLabel);

            var returnMethodLabel = new Label();
            returnMethodLabel.SetBinding(Label.TextProperty, "DisplayReturnMethod");
            returnMethodLabel.FontSize = 11;
            Grid.SetRow(returnMethodLabel, 1);
            // Setting both row and column puts the return value in the bottom-right cell, under
            // the return title.
            Grid.SetColumn(returnMethodLabel, 1);
            returnMethodLabel.Style = GetResource<Style>("SecondaryText");
            methodGrid.Children.Add(returnMethodLabel);

            content.Children.Add(methodGrid);

            // The card is assembled bottom-up: the stacked sections become the card's content, and
            // the root grid wrapping the card is what the template hands to the list.
            requestCard.Content = content;
            root.Children.Add(requestCard);
            return root;
        }
    }
}
