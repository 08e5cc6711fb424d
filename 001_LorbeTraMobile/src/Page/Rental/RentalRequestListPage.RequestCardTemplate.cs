/*
 * Builds in code the item template for a list of rental requests. Each item is a padded grid
 * holding one rounded, shadowed card. Inside the card, a vertical stack holds a customer row, a
 * car details block, a separator line and a pickup/return method grid. Views bind by property name
 * to TripViewModel members, so each item's BindingContext must expose them; values fill in per
 * item once the list assigns that context. Styles and colors are read from
 * Application.Current.Resources each time an item view is created, so every key used here must
 * already be in that dictionary by then.
 */
using System;
using FFImageLoading.Forms;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class RentalRequestListPage : ContentPage
    {
        /// <summary>
        /// Gives code-built views the same translated text that XAML markup gets from
        /// TranslateExtension. It sets the key on a new extension and calls ProvideValue with a
        /// null service provider, because there is no XAML parse context here. The result is then
        /// cast to string.
        /// </summary>
        private static string TranslateText(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The factory lambda runs each time the list needs a new item view, so every card gets its
        /// own view instances and shares none with other items. Only the resource lookups and the
        /// translated texts are fixed while the views are built; everything else comes from
        /// bindings.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The 5-unit padding around each card leaves the gap between neighbouring cards.
                // The grid has one auto-sized row.
                var requestCard = new Grid()
                {
                    Padding = 5,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"]
                };

                // VerticalOptions Start keeps the card at its natural content height instead of
                // stretching it to the row.
                var topCard = new PancakeView()
                {
                    StyleId = "RequestCard",
                    CornerRadius = 8,
                    Padding = 10,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                    Style = (Style)Application.Current.Resources["ShadowCake"]
                };

                // A fixed 45-unit avatar column, then the remaining width split 2:1. For example,
                // with 345 units of width and ignoring column spacing, 300 remain: 200 go to the
                // name and 100 to the end-aligned label.
                var requestInnerCard = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(45) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };

                // DownsampleToViewSize decodes the photo at the size of the view rather than the
                // full source resolution. AspectFill crops the image so it fills the box without
                // distortion.
                var customerPhoto = new CachedImage()
                {
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                customerPhoto.SetBinding(CachedImage.SourceProperty, nameof(TripViewModel.CustomerPhotoUrl));

                // No Grid.SetColumn is set, so this 35 by 35 box stays in column 0 and is centered
                // inside the 45-unit column.
                var customerImageProfile = new PancakeView
                {
                    CornerRadius = 20,
                    HeightRequest = 35,
                    WidthRequest = 35,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)Application.Current.Resources["ShadowCake"],
                    Content = new Grid
                    {
                        BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                        Children =
                        {
                            customerPhoto
                        }
                    }
                };

                var customerName = new Label
                {
                    Style = (Style)Application.Current.Resources["TertiaryText"],
                    TextColor = (Color)Application.Current.Resources["PrimaryTextColor"]
                };
                customerName.SetBinding(Label.TextProperty, nameof(TripViewModel.CustomerName));
                Grid.SetColumn(customerName, 1);

                // Its text is a fixed translated string for the "Guest" key, not a binding, so it
                // is the same on every card. Column 2 with end alignment pins it to the right
                // edge.
                var carRate = new Label
                {
                    Style = (Style)Application.Current.Resources["TertiaryText"],
                    FontSize = 11,
                    TextColor = Color.FromHex("#444"),
                    Text = TranslateText("Guest"),
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(carRate, 2);

                // Each child's cell comes from the attached column values set earlier, so the
                // order of these adds only affects drawing order.
                requestInnerCard.Children.Add(customerImageProfile);
                requestInnerCard.Children.Add(customerName);
                requestInnerCard.Children.Add(carRate);

                var carImage = new CachedImage()
                {
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                carImage.SetBinding(CachedImage.SourceProperty, nameof(TripViewModel.CarImageUrl));

                var carImageContainer = new Grid
                {
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                    Children =
                    {
                        carImage
                    }
                };
                // A tap on the thumbnail runs the item's PopImageCommand with that item's
                // CarImageUrl as the parameter. NativeAnimation turns on the platform's own touch
                // feedback.
                carImageContainer.SetBinding(TouchEffect.CommandProperty, nameof(TripViewModel.PopImageCommand));
                carImageContainer.SetBinding(TouchEffect.CommandParameterProperty, nameof(TripViewModel.CarImageUrl));
                carImageContainer.SetValue(TouchEffect.NativeAnimationProperty, true);

                // A 60 by 60 rounded thumbnail sits in the 75-unit first column of carDetails.
                var carBookedDate = new PancakeView()
                {
                    CornerRadius = 5,
                    HeightRequest = 60,
                    WidthRequest = 60,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)Application.Current.Resources["ShadowCake"],
                    Content = carImageContainer
                };
                // Spanning both auto rows lets the car name row and the trip times row stack
                // beside the thumbnail. Without the span, row 0 alone would grow to the 60-unit
                // height.
                Grid.SetRowSpan(carBookedDate, 2);

                var displayCarInformation = new Label
                {
                    Style = (Style)Application.Current.Resources["PlacholderColor"],
                    TextColor = (Color)Application.Current.Resources["PrimaryTextColor"]
                };
                displayCarInformation.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

                // Text uses the background color and sits on a frame filled with the text color.
                // This swaps the usual colors so the plate shows as a badge.
                var plateNumberText = new Label()
                {
                    Style = (Style)Application.Current.Resources["TertiaryText"],
                    TextColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"]
                };
                plateNumberText.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

                var plateNumber = new Frame
                {
                    Padding = new Thickness(5, 2),
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryTextColor"],
                    Content = plateNumberText
                };

                // Car name first, plate badge right after it, on one line in column 1, row 0.
                var carInformation = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        displayCarInformation,
                        plateNumber
                    }
                };
                Grid.SetColumn(carInformation, 1);

                var startTime = new Span();
                // hh gives a two-digit 12-hour hour and tt the AM/PM designator. The spaces inside
                // the format, before dd and after tt, are printed literally. This start format has
                // one more trailing space than the end format below.
                startTime.SetBinding(Span.TextProperty, new Binding(nameof(TripViewModel.StartTime), stringFormat: "{0: dd MMM, hh:mmtt }"));

                var endTime = new Span();
                endTime.SetBinding(Span.TextProperty, new Binding(nameof(TripViewModel.EndTime), stringFormat: "{0: dd MMM, hh:mmtt}"));

                // A FormattedString joins start time, a literal " - " and end time in one label.
                // Each bound span updates on its own.
                var tripTimes = new Label()
                {
                    Style = (Style)Application.Current.Resources["PlacholderColor"],
                    TextColor = (Color)Application.Current.Resources["PrimaryTextColor"],
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            startTime,
                            new Span { Text = " - " },
                            endTime
                        }
                    }
                };
                // Column 1, row 1 places the time range under the car name and plate.
                Grid.SetColumn(tripTimes, 1);
                Grid.SetRow(tripTimes, 1);

                // RowSpacing 0 keeps the two auto rows tight beside the thumbnail. The fixed
                // 75-unit first column leaves 15 units of room past the 60-unit thumbnail.
                var carDetails = new Grid()
                {
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(75) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children =
                    {
                        carBookedDate,
                        carInformation,
                        tripTimes
                    }
                };

                // A 1-unit high line across the full width separates the car details from the
                // collect and return methods.
                var separator = new BoxView
                {
                    BackgroundColor = (Color)Application.Current.Resources["TertiaryBackgroundColor"],
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // A static translated heading in row 0, column 0, above the bound pickup method.
                var collectMethodTitle = new Label
                {
                    Text = TranslateText("CarCollectMethod"),
                    FontSize = 11,
                    Style = (Style)Application.Current.Resources["PlacholderColor"]
                };

                var pickupMethod = new Label()
                {
                    FontSize = 11,
                    Style = (Style)Application.Current.Resources["SecondaryText"]
                };
                // Bound to DisplayPickupMethod and placed in row 1, column 0, directly under its
                // heading.
                pickupMethod.SetBinding(Label.TextProperty, nameof(TripViewModel.DisplayPickupMethod));
                Grid.SetRow(pickupMethod, 1);

                var returnMethodTitle = new Label
                {
                    Text = TranslateText("CarReturnMethod"),
                    FontSize = 11,
                    Style = (Style)Application.Current.Resources["PlacholderColor"]
                };
                // Column 1, row 0 puts the return heading beside the collect heading.
                Grid.SetColumn(returnMethodTitle, 1);

                var returnMethod = new Label
                {
                    FontSize = 11,
                    Style = (Style)Application.Current.Resources["SecondaryText"]
                };
                // Row 1, column 1 places the bound return method under its heading.
                returnMethod.SetBinding(Label.TextProperty, nameof(TripViewModel.DisplayReturnMethod));
                Grid.SetRow(returnMethod, 1);
                Grid.SetColumn(returnMethod, 1);

                // Two equal star columns and two equal star rows form a 2 by 2 block. Headings go
                // in row 0 and values in row 1; pickup is on the left and return on the right.
                var pickOptions = new Grid()
                {
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    },
                    Children =
                    {
                        collectMethodTitle,
                        pickupMethod,
                        returnMethodTitle,
                        returnMethod
                    }
                };

                // Spacing 10 separates the four sections vertically, and the child order here sets
                // their top-to-bottom order on the card.
                var cardContent = new StackLayout
                {
                    Spacing = 10,
                    Children =
                    {
                        requestInnerCard,
                        carDetails,
                        separator,
                        pickOptions
                    }
                };

                // The card gets its content only after every section is built. The outer grid is
                // returned as the root view of the template.
                topCard.Content = cardContent;
                requestCard.Children.Add(topCard);
                return requestCard;
            });
        }
    }
}
