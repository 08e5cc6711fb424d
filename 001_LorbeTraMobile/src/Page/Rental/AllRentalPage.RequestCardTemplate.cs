/*
 * Builds, one call at a time, the view tree for a single rental request card and returns its outer
 * grid. A root grid with its own name scope holds a rounded card, and inside the card four parts
 * are stacked: a customer row with photo, name and status badge; a car row with image, name, plate
 * and rental period; a thin separator; and a two-by-two grid of pickup and return method labels.
 * Item data reaches the views only through bindings to the BindingContext each card is given.
 * Colors and styles come from dynamic resource keys, so later changes to those resources reach
 * cards already on screen.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class AllRentalPage
    {
        private sealed partial class gp
        {
            /// <summary>
            /// Each call returns a fresh, unshared tree, so every item gets its own views and its
            /// own name scope; the object return type matches the Func&lt;object&gt; that a
            /// Xamarin.Forms DataTemplate takes. Inner views are filled first and then attached to
            /// their parents, and the card is attached to the root last.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new Grid
                {
                    Padding = new Thickness(5d),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // A separate NameScope per instance lets every generated card register the same
                // "RequestCard" name without clashing with other cards or with the page.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);
                // SetDynamicResource keeps a live link to the resource key, so the background
                // follows a later change to the "PrimaryBackgroundColor" entry, unlike a one-time
                // lookup.
                root.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryBackgroundColor");

                var requestCard = new PancakeView
                {
                    CornerRadius = new CornerRadius(8d),
                    Padding = new Thickness(10d),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Registering the name makes FindByName("RequestCard") on this tree return the
                // card; StyleId is filled only when nothing has set it already.
                nameScope.RegisterName("RequestCard", requestCard);
                if (requestCard.StyleId == null)
                    requestCard.StyleId = "RequestCard";
                requestCard.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryBackgroundColor");
                // Values set directly on an element take precedence over style setters in
                // Xamarin.Forms, so "ShadowCake" cannot override the corner radius, padding or
                // layout options given above.
                requestCard.SetDynamicResource(VisualElement.StyleProperty, "ShadowCake");

                var cardContent = new StackLayout { Spacing = 10d };

                // Customer row
                var customerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(45d) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // The photo is 40 by 40 with a corner radius of 20, half its side, so the clip is
                // a circle; centered in the 45-wide first column, it leaves 2.5 units on either
                // side.
                var customerPhotoView = new PancakeView
                {
                    CornerRadius = new CornerRadius(20d),
                    HeightRequest = 40d,
                    WidthRequest = 40d,
                    HorizontalOptions = LayoutOptions.Center
                };
                customerPhotoView.SetDynamicResource(VisualElement.StyleProperty, "ShadowCake");
                var customerPhotoGrid = new Grid();
                customerPhotoGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryBackgroundColor");
                // DownsampleToViewSize makes FFImageLoading decode at the view's size rather than
                // full resolution, and AspectFill crops the image to fill the circle without
                // stretching it.
                var customerPhoto = new CachedImage
                {
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                // The source is bound, not set, so the image loads from whatever CustomerPhotoUrl
                // the item exposes; the car image below works the same way with CarImageUrl.
                customerPhoto.SetBinding(CachedImage.SourceProperty, "CustomerPhotoUrl");
                customerPhotoGrid.Children.Add(customerPhoto);
                customerPhotoView.Content = customerPhotoGrid;
                // No row or column is set, so the photo lands in cell 0,0.
                customerGrid.Children.Add(customerPhotoView);

                var customerNameLabel = new Label();
                customerNameLabel.SetDynamicResource(VisualElement.StyleProperty, "TertiaryText");
                customerNameLabel.SetBinding(Label.TextProperty, "CustomerName");
                customerNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                Grid.SetColumn(customerNameLabel, 1);
                customerGrid.Children.Add(customerNameLabel);

                var statusFrame = new Frame
                {
                    Padding = new Thickness(10d, 5d),
                    HasShadow = false,
                    CornerRadius = 12f,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Both the badge background and its text color come from the item (TripStatusColor
                // and TripStatusTextColor), so each status can carry its own color pair while the
                // label shows TripStatus.
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "TripStatusColor");
                // Column 2 is Auto width, so the badge is sized to its text, and the star column
                // between it and the photo takes the remaining width for the name.
                Grid.SetColumn(statusFrame, 2);
                var statusLabel = new Label();
                statusLabel.SetBinding(Label.TextProperty, "TripStatus");
                statusLabel.SetDynamicResource(VisualElement.StyleProperty, "TertiaryText");
                statusLabel.SetBinding(Label.TextColorProperty, "TripStatusTextColor");
                statusFrame.Content = statusLabel;
                customerGrid.Children.Add(statusFrame);

                cardContent.Children.Add(customerGrid);

                // Car row
                var carGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(75d) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0d
                };

                // The image is 60 by 60 in a 75-wide column and spans both rows, so the
                // name-and-plate row and the period row stack to its right.
                var carImageView = new PancakeView
                {
                    CornerRadius = new CornerRadius(5d),
                    HeightRequest = 60d,
                    WidthRequest = 60d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRowSpan(carImageView, 2);
                carImageView.SetDynamicResource(VisualElement.StyleProperty, "ShadowCake");
                var carImageGrid = new Grid();
                carImageGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryBackgroundColor");
                var carImage = new CachedImage
                {
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                carImage.SetBinding(CachedImage.SourceProperty, "CarImageUrl");
                carImageGrid.Children.Add(carImage);
                carImageView.Content = carImageGrid;
                carGrid.Children.Add(carImageView);

                // Name and plate sit side by side in row 0, column 1; the plate follows the name
                // directly rather than being pushed to the edge.
                var carInfoLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(carInfoLayout, 1);

                var carNameLabel = new Label();
                carNameLabel.SetBinding(Label.TextProperty, "CarDisplayName");
                carNameLabel.SetDynamicResource(VisualElement.StyleProperty, "PlacholderColor");
                carNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                carInfoLayout.Children.Add(carNameLabel);

                var plateFrame = new Frame
                {
                    Padding = new Thickness(5d, 2d),
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false
                };
                // The plate badge inverts the card colors, with a PrimaryTextColor background and
                // PrimaryBackgroundColor text, so it contrasts with the card around it.
                plateFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryTextColor");
                var plateLabel = new Label();
                plateLabel.SetBinding(Label.TextProperty, "PlateNumber");
                plateLabel.SetDynamicResource(VisualElement.StyleProperty, "TertiaryText");
                plateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryBackgroundColor");
                plateFrame.Content = plateLabel;
                carInfoLayout.Children.Add(plateFrame);

                carGrid.Children.Add(carInfoLayout);

                // The period text combines two bound spans and one fixed span; the label sits in
                // row 1, column 1, under the name and plate.
                var periodLabel = new Label { FontSize = 11d };
                Grid.SetColumn(periodLabel, 1);
                Grid.SetRow(periodLabel, 1);
                periodLabel.SetDynamicResource(VisualElement.StyleProperty, "PlacholderColor");
                periodLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
                var periodText = new FormattedString();
                var startSpan = new Span();
                // The format gives a two-digit day, an abbreviated month name, then 12-hour time
                // with an AM/PM designator, so a start at 14:05 shows its time as 02:05PM; hh pads
                // hours below ten with a zero.
                startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", stringFormat: "{0:dd MMM, hh:mmtt }"));
                periodText.Spans.Add(startSpan);
                // The unbound dash stays fixed between the two bound times.
                periodText.Spans.Add(new Span { Text = " - " });
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", stringFormat: "{0: dd MMM, hh:mmtt}"));
                periodText.Spans.Add(endSpan);
                periodLabel.FormattedText = periodText;
                carGrid.Children.Add(periodLabel);

                cardContent.Children.Add(carGrid);

                // A height of 1 with FillAndExpand draws a full-width rule between the car row and
                // the method grid.
                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "TertiaryBackgroundColor");
                cardContent.Children.Add(separator);

                // Pickup and return methods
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
                    RowSpacing = 0d
                };

                // The title is translated once, when the template runs: ProvideValue returns a
                // plain string assigned to Text, not a binding, so a card keeps the text it was
                // built with. Titles take row 0 and the bound method values sit beneath them in
                // row 1, while the two star columns split the width evenly between pickup on the
                // left and return on the right.
                var pickupTitleLabel = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "CarDeliveryMethod" }).ProvideValue(null),
                    FontSize = 11d
                };
                pickupTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "PlacholderColor");
                methodGrid.Children.Add(pickupTitleLabel);

                var pickupMethodLabel = new Label { FontSize = 11d };
                pickupMethodLabel.SetBinding(Label.TextProperty, "DisplayPickupMethod");
                Grid.SetRow(pickupMethodLabel, 1);
                pickupMethodLabel.SetDynamicResource(VisualElement.StyleProperty, "SecondaryText");
                methodGrid.Children.Add(pickupMethodLabel);

                var returnTitleLabel = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "CarDeliveryMethod" }).ProvideValue(null),
                    FontSize = 11d
                };
                Grid.SetColumn(returnTitleLabel, 1);
                returnTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "PlacholderColor");
                methodGrid.Children.Add(returnTitleLabel);

                var returnMethodLabel = new Label { FontSize = 11d };
                returnMethodLabel.SetBinding(Label.TextProperty, "DisplayReturnMethod");
                Grid.SetRow(returnMethodLabel, 1);
                Grid.SetColumn(returnMethodLabel, 1);
                returnMethodLabel.SetDynamicResource(VisualElement.StyleProperty, "SecondaryText");
                methodGrid.Children.Add(returnMethodLabel);

                cardContent.Children.Add(methodGrid);

                requestCard.Content = cardContent;
                // The card is the root's only child, placed in its single Auto row, so the root
                // grows to the card's height plus 5 units of padding on each side.
                root.Children.Add(requestCard);
                return root;
            }
        }
    }
}
