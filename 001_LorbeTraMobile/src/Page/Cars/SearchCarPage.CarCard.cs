/*
 * Builds in code the list card for one car as part of SearchCarPage. CreateCarCard stacks an image
 * grid (photo, minimum-hour badge, bookmark button) above a three-row, two-column details grid
 * (name, rush badge, location, trips, rates, rating). Data elements bind to paths on the card's
 * own BindingContext, while the bookmark and rush taps bind to commands on SavedCarsLV's
 * BindingContext, read when the card is built. Colors, styles and the converter come through
 * FindResource, and fixed captions through Translate.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars {
    public partial class SearchCarPage : ContentPage {
        /// <summary>
        /// Looks in the page's own Resources first and falls back to the application dictionary
        /// only when the page has none or lacks the key. The application indexer throws if the key
        /// is missing there too, and callers cast the result directly, so a value of the wrong type
        /// fails with an invalid cast.
        /// </summary>
        private object FindResource (string key) {
            if (this.Resources != null && this.Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Casting to IMarkupExtension reaches ProvideValue even if the extension implements it
        /// explicitly. Null is passed as the service provider, so no XAML context is available, and
        /// the result is cast to string.
        /// </summary>
        private static string Translate (string key) {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue (null);
        }

        /// <summary>
        /// Each call returns a new, detached tree rooted in a StackLayout; nothing binds until the
        /// caller gives it a BindingContext, normally the car item the card shows.
        /// </summary>
        private View CreateCarCard () {
            // The root uses the same background as the card, so the card's outer margin shows this
            // color rather than the list's.
            var root = new StackLayout {
                BackgroundColor = (Color)this.FindResource ("PrimaryBackgroundColor")
            };

            var cardContent = new StackLayout { Spacing = 10 };

            // A margin of 1 horizontally and 10 vertically separates cards in the list and leaves
            // room for the ShadowCake style's shadow.
            var carCard = new Xamarin.Forms.PancakeView.PancakeView {
                StyleId = "CarCard",
                CornerRadius = new CornerRadius (8),
                Margin = new Thickness (1, 10),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)this.FindResource ("PrimaryBackgroundColor"),
                Style = (Style)this.FindResource ("ShadowCake")
            };

            // Photo with the minimum-hour badge and the bookmark button
            var imageGrid = new Grid { HeightRequest = 150 };

            var carImage = new CachedImage {
                HeightRequest = 150,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            // The photo source comes from the item's FirstImageUrl, and AspectFill crops it to
            // fill the 150-unit row.
            carImage.SetBinding (CachedImage.SourceProperty, "FirstImageUrl");
            imageGrid.Children.Add (carImage);

            var minHourFrame = new Frame {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HasShadow = false,
                CornerRadius = 5,
                Padding = new Thickness (5, 5),
                Margin = new Thickness (10),
                BackgroundColor = (Color)this.FindResource ("ErrorTextColor"),
                Content = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        new Label {
                            Text = Translate ("MinHour"),
                            TextColor = (Color)this.FindResource ("WaveColor"),
                            FontSize = 12
                        }
                    }
                }
            };
            // The minimum-hour badge appears only for items whose IsDaily is true; otherwise it
            // takes no space in the grid.
            minHourFrame.SetBinding (VisualElement.IsVisibleProperty, "IsDaily");
            // The photo, badge and bookmark button have no row or column set, so all three sit in
            // cell 0,0 and are layered in insertion order, with the photo at the bottom; start and
            // end options place the badge top-left and the bookmark top-right.
            imageGrid.Children.Add (minHourFrame);

            var bookmarkButton = new Xamarin.Forms.PancakeView.PancakeView {
                CornerRadius = new CornerRadius (17),
                Padding = new Thickness (5),
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness (10),
                BackgroundColor = (Color)this.FindResource ("PrimaryBackgroundColor"),
                Style = (Style)this.FindResource ("ShadowCake")
            };
            var bookmarkTap = new TapGestureRecognizer ();
            // The binding's source is SavedCarsLV, so the command is looked up on that list's
            // BindingContext rather than on the car item the card is bound to.
            bookmarkTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.BookmarkCommand", source: this.SavedCarsLV));
            // The path "." passes the card's whole BindingContext, the car item, as the command
            // parameter, so the command knows which car was tapped.
            bookmarkTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, ".");
            bookmarkButton.GestureRecognizers.Add (bookmarkTap);

            var favoriteIcon = new Image {
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // BoolToObjectConverter maps IsFavorite to the icon source, so the image follows the
            // item's favorite state.
            favoriteIcon.SetBinding (Image.SourceProperty, new Binding ("IsFavorite", converter: (IValueConverter)this.FindResource ("BoolToObjectConverter")));
            bookmarkButton.Content = favoriteIcon;
            imageGrid.Children.Add (bookmarkButton);

            cardContent.Children.Add (imageGrid);

            // Car details
            var infoGrid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                Padding = new Thickness (10, 5),
                RowSpacing = 0
            };

            var nameLabel = new Label {
                FontFamily = "SemiBoldPoppins",
                Style = (Style)this.FindResource ("PrimaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            nameLabel.SetBinding (Label.TextProperty, "DisplayName");
            // The name spans both columns of row 0, and a long name is cut off with an ellipsis at
            // the tail.
            Grid.SetColumnSpan (nameLabel, 2);
            infoGrid.Children.Add (nameLabel);

            var rushLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            // The rush badge sits in row 0, column 1, the same row as the name; it is added after
            // the name, so it draws over the name's right end.
            Grid.SetColumn (rushLayout, 1);

            var rushFrame = new Frame {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HasShadow = false,
                CornerRadius = 5,
                Padding = new Thickness (9, 2),
                BackgroundColor = (Color)this.FindResource ("OwnerPrimaryBackgroundColor")
            };
            // The whole rush badge, tap area included, is visible only when IsRushHourBooking is
            // true.
            rushFrame.SetBinding (VisualElement.IsVisibleProperty, "IsRushHourBooking");

            var rushContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            var rushTap = new TapGestureRecognizer ();
            // Unlike the bookmark tap, no CommandParameter is bound here, so RushCommand receives
            // null.
            rushTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.RushCommand", source: this.SavedCarsLV));
            // The tap is attached to the inner stack, so only taps on the label and warning icon
            // run the command, not the frame's padding.
            rushContent.GestureRecognizers.Add (rushTap);
            rushContent.Children.Add (new Label {
                Text = Translate ("Rush"),
                TextColor = (Color)this.FindResource ("ErrorTextColor"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.EndAndExpand
            });
            rushContent.Children.Add (new Image {
                Source = "ic_red_warning",
                HeightRequest = 16,
                WidthRequest = 16,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            });
            rushFrame.Content = rushContent;
            rushLayout.Children.Add (rushFrame);
            infoGrid.Children.Add (rushLayout);

            var locationLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Row 1 holds location and distance side by side across both columns.
            Grid.SetRow (locationLayout, 1);
            Grid.SetColumnSpan (locationLayout, 2);

            var locationLabel = new Label {
                Style = (Style)this.FindResource ("SecondaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            locationLabel.SetBinding (Label.TextProperty, "LocationAt");
            locationLayout.Children.Add (locationLabel);

            var distanceLabel = new Label {
                Style = (Style)this.FindResource ("SecondaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            distanceLabel.SetBinding (Label.TextProperty, "DisplayDistance");
            locationLayout.Children.Add (distanceLabel);
            infoGrid.Children.Add (locationLayout);

            var tripsLabel = new Label {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = (Style)this.FindResource ("SecondaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // TotalTrips 12 becomes "(12 Trips)"; unlike the other captions, this text is a fixed
            // format string rather than a Translate key.
            tripsLabel.SetBinding (Label.TextProperty, new Binding ("TotalTrips", stringFormat: "({0} Trips)"));
            Grid.SetRow (tripsLabel, 1);
            // The trips count shares row 1 with the location stack and is pushed to the right end
            // of column 1.
            Grid.SetColumn (tripsLabel, 1);
            infoGrid.Children.Add (tripsLabel);

            var priceLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // Row 2, column 0 holds the price line: the hourly rate is always shown and the daily
            // rate is appended only for daily cars.
            Grid.SetRow (priceLayout, 2);

            var hourRateLabel = new Label {
                FontFamily = "SemiBoldPoppins",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)this.FindResource ("PrimaryText"),
                TextColor = (Color)this.FindResource ("PrimaryButtonColor"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // FeeRate 15 becomes "RM 15", followed by the translated per-hour caption.
            hourRateLabel.SetBinding (Label.TextProperty, new Binding ("FeeRate", stringFormat: "RM {0}"));
            priceLayout.Children.Add (hourRateLabel);

            priceLayout.Children.Add (new Label {
                Text = Translate ("PerHour"),
                Style = (Style)this.FindResource ("SecondaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            });

            var dayRateLabel = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = "SemiBoldPoppins",
                Style = (Style)this.FindResource ("PrimaryText"),
                TextColor = (Color)this.FindResource ("PrimaryButtonColor"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The day rate and its caption both bind to IsDaily; with FeeRate 15, DayRate 100 and
            // IsDaily true the row reads "RM 15", the per-hour caption, "RM 100" and the per-day
            // caption.
            dayRateLabel.SetBinding (VisualElement.IsVisibleProperty, "IsDaily");
            dayRateLabel.SetBinding (Label.TextProperty, new Binding ("DayRate", stringFormat: "RM {0}"));
            priceLayout.Children.Add (dayRateLabel);

            var perDayLabel = new Label {
                Text = Translate ("PerDay"),
                Style = (Style)this.FindResource ("SecondaryText"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            perDayLabel.SetBinding (VisualElement.IsVisibleProperty, "IsDaily");
            priceLayout.Children.Add (perDayLabel);
            infoGrid.Children.Add (priceLayout);

            var ratingLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // The rating sits in row 2, column 1, to the right of the price line.
            Grid.SetRow (ratingLayout, 2);
            Grid.SetColumn (ratingLayout, 1);

            ratingLayout.Children.Add (new Image {
                Source = "ic_rating",
                HeightRequest = 10,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            var ratingLabel = new Label {
                FontSize = 11,
                Style = (Style)this.FindResource ("SecondaryText"),
                TranslationY = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The "0.0" format always shows one decimal, so a rating of 4 becomes "4.0" and 3.46
            // becomes "3.5".
            ratingLabel.SetBinding (Label.TextProperty, new Binding ("Rating", stringFormat: "{0:0.0}"));
            ratingLayout.Children.Add (ratingLabel);
            infoGrid.Children.Add (ratingLayout);

            // Assembly runs inside out: the details grid goes under the image grid, the stack
            // becomes the card's content, and the card goes into the returned root.
            cardContent.Children.Add (infoGrid);
            carCard.Content = cardContent;
            root.Children.Add (carCard);
            return root;
        }

    }
}
