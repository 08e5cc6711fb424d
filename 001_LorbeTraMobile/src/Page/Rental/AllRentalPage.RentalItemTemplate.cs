/*
 * Builds in code the data template for one rental row of AllRentalPage. Each row is a rounded,
 * shadowed card with a grid that holds a status icon, status text, the car name beside a plate
 * badge, and a start–end time line. Each view binds by property name to a TripViewModel, so the
 * row's binding context must expose those properties. Styles and colors come from FindResource,
 * which looks in the page's own resources before the application's.
 */
namespace LorbeTra.Mobile.Page.Rental
{
    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;
    using Xamarin.Forms.Xaml;
    using LorbeTra.Mobile.ViewModel.Trips;

    public partial class AllRentalPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each created item, so every row gets its own new view
        /// tree instead of sharing one.
        /// </summary>
        private DataTemplate CreateRentalItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var statusIcon = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 65,
                    WidthRequest = 65
                };
                // The binding paths are nameof strings taken from TripViewModel, but they resolve
                // at runtime against whatever object the row's binding context is.
                statusIcon.SetBinding(Image.SourceProperty, nameof(TripViewModel.RentalDisplayStatusIcon));
                // With a span of all three rows, the icon sits alone in column 0 beside the
                // stacked lines of text.
                Grid.SetRowSpan(statusIcon, 3);

                var statusText = new Label
                {
                    Style = (Style)FindResource("SecondaryText"),
                    FontSize = 15,
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                statusText.SetBinding(Label.TextProperty, nameof(TripViewModel.RentalDisplayStatusText));
                // The row defaults to 0, so the status text is the top line of column 1.
                Grid.SetColumn(statusText, 1);

                var carName = new Label
                {
                    Style = (Style)FindResource("PlacholderColor"),
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                carName.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

                var plateNumber = new Label
                {
                    Style = (Style)FindResource("TertiaryText"),
                    TextColor = (Color)FindResource("PrimaryBackgroundColor")
                };
                plateNumber.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

                // The plate text is drawn in the background color on a frame filled with the
                // primary text color, which inverts the colors into a badge.
                var plateFrame = new Frame
                {
                    Padding = new Thickness(5, 2),
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = (Color)FindResource("PrimaryTextColor"),
                    Content = plateNumber
                };

                var carLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { carName, plateFrame }
                };
                Grid.SetColumn(carLayout, 1);
                Grid.SetRow(carLayout, 1);

                var startSpan = new Span();
                // The format gives the day, the abbreviated month, and a 12-hour time with the
                // AM/PM designator. The trailing space here and the leading space in the end
                // format add padding around the " - " separator span.
                startSpan.SetBinding(Span.TextProperty, nameof(TripViewModel.StartTime), stringFormat: "{0:dd MMM, hh:mmtt }");
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, nameof(TripViewModel.EndTime), stringFormat: "{0: dd MMM, hh:mmtt}");

                var periodText = new Label
                {
                    Style = (Style)FindResource("PlacholderColor"),
                    TextColor = (Color)FindResource("PrimaryTextColor"),
                    FormattedText = new FormattedString
                    {
                        Spans = { startSpan, new Span { Text = " - " }, endSpan }
                    }
                };
                Grid.SetColumn(periodText, 1);
                Grid.SetRow(periodText, 2);

                // Column 0 is fixed at 80 units to hold the 65-unit icon, and column 1 takes the
                // rest of the width. The three auto rows size to their content, with 5 units
                // between them.
                var detailsGrid = new Grid
                {
                    RowSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 80 },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                detailsGrid.Children.Add(statusIcon);
                detailsGrid.Children.Add(statusText);
                detailsGrid.Children.Add(carLayout);
                detailsGrid.Children.Add(periodText);

                // PancakeView gives the rounded corners, and the ShadowCake style is applied on
                // top of the explicit settings.
                var card = new PancakeView
                {
                    CornerRadius = 10,
                    Padding = 15,
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = (Color)FindResource("PrimaryBackgroundColor"),
                    Style = (Style)FindResource("ShadowCake"),
                    Content = detailsGrid
                };

                // The outer grid's padding of 5 puts space around each card within its row.
                var itemGrid = new Grid
                {
                    Padding = 5,
                    BackgroundColor = (Color)FindResource("PrimaryBackgroundColor"),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                itemGrid.Children.Add(card);

                return itemGrid;
            });
        }

        private object FindResource(string key)
        {
            // A page-level entry wins over an application-level entry with the same key. If
            // neither dictionary has the key, the application dictionary's indexer throws instead
            // of returning null. The callers' casts also throw if the stored value has a different
            // type.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
