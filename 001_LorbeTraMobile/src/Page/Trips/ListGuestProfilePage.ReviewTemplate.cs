/*
 * Builds one guest review row in code: a 50-unit left column holds a round image, and the right
 * column stacks a star rating, the reviewer name with the date, and the review text in three rows.
 * Every control binds by property name to ReviewViewModel, so the returned Grid shows data only
 * when its binding context has those properties. Styles and colors come from application-wide
 * resources through GetResource.
 */
using System.Collections.ObjectModel;
using FFImageLoading.Forms;
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Yummy = Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class ListGuestProfilePage : ContentPage
    {
        private sealed partial class ReviewTemplate
        {
            internal object[] parentValues;
            internal ListGuestProfilePage root;

            /// <summary>
            /// Creates a new, unshared control tree on every call, so each row gets its own
            /// controls; the result is typed object but is always the Grid built here.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid main;
                Grid grid2;
                Yummy.PancakeView bookingView;
                CachedImage carImage;
                SfRating ratingView;
                ObservableCollection<SfRatingItem> Data2;
                Image imageSelected1;
                Image imageUnSelected1;
                SfRatingItem star1;
                Image imageSelected2;
                Image imageUNSelected2;
                SfRatingItem star2;
                Image imageSelected3;
                Image imageUnSelected3;
                SfRatingItem star3;
                Image imageSelected4;
                Image imageUnSelected4;
                SfRatingItem star4;
                Image imageSelected5;
                Image imageUnSelected5;
                SfRatingItem star5;
                StackLayout stackLayout;
                Label nameText;
                Label date;
                Label review;

                main = new Grid
                {
                    ColumnSpacing = 5.0D,
                    RowSpacing = 0.0D
                };
                // The image column is fixed at 50 units and the text column takes all remaining
                // width.
                main.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                main.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Rows split the height 1:1:2 with no spacing, so a row 80 units tall gives 20 to
                // the rating, 20 to name and date, and 40 to the review text.
                main.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                main.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                main.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });

                // A 40 by 40 view with corner radius 20, half its side, makes the image a circle;
                // changing the size without the radius loses the circle.
                bookingView = new Yummy.PancakeView
                {
                    CornerRadius = new CornerRadius(20),
                    HeightRequest = 40.0D,
                    WidthRequest = 40.0D,
                    Style = (Style)GetResource("ShadowCake"),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Border = new Yummy.Border
                    {
                        Color = (Color)GetResource("LineSeparatorColor"),
                        Thickness = 0
                    }
                };
                // Without a column set it stays in column 0; spanning all three rows with Start
                // alignment keeps the circle at the top of the row.
                Grid.SetRowSpan(bookingView, 3);

                grid2 = new Grid
                {
                    BackgroundColor = (Color)GetResource("PrimaryBackgroundColor"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 40.0D,
                    WidthRequest = 40.0D
                };

                // Downsampling decodes the picture at view size instead of full resolution, and
                // AspectFill crops it to cover the whole circle.
                carImage = new CachedImage
                {
                    DownsampleToViewSize = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill
                };
                // Binding paths use nameof, so renaming a ReviewViewModel property breaks the
                // build instead of silently blanking the view.
                carImage.SetBinding(CachedImage.SourceProperty, nameof(ReviewViewModel.DisplayImage));

                grid2.Children.Add(carImage);
                bookingView.Content = grid2;
                main.Children.Add(bookingView);

                // Sits in row 0 of column 1 and shows Rate only; IsEnabled false keeps users from
                // changing the value.
                ratingView = new SfRating();
                ratingView.StyleId = "rating";
                // Custom views let the rating draw the images given in the SfRatingItem list
                // below.
                ratingView.SetValue(SfRating.EnableCustomViewProperty, true);
                ratingView.SetValue(SfRating.EnableViewRangeSelectionProperty, true);
                ratingView.SetBinding(SfRating.ValueProperty, nameof(ReviewViewModel.Rate));
                ratingView.SetValue(SfRating.ItemCountProperty, 5);
                ratingView.SetValue(VisualElement.IsEnabledProperty, false);
                Grid.SetColumn(ratingView, 1);
                ratingView.SetValue(SfRating.ItemSizeProperty, 13);
                ratingView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                ratingView.SetValue(SfRating.RatingSettingsProperty, new SfRatingSettings
                {
                    RatedFill = (Color)GetResource("PrimaryButtonColor")
                });

                // Five items, one per ItemCount; each pairs a filled-star Image for its selected
                // state with its own Image for the unselected state. Adding or removing a star
                // means changing ItemCount as well.
                Data2 = new ObservableCollection<SfRatingItem>();

                imageSelected1 = new Image { Source = "ic_filled_star" };
                imageSelected1.StyleId = "selectedView";
                imageUnSelected1 = new Image { Source = "" };
                star1 = new SfRatingItem();
                star1.SetValue(SfRatingItem.SelectedViewProperty, imageSelected1);
                star1.SetValue(SfRatingItem.UnSelectedViewProperty, imageUnSelected1);
                Data2.Add(star1);

                imageSelected2 = new Image { Source = "ic_filled_star" };
                imageUNSelected2 = new Image { Source = "" };
                star2 = new SfRatingItem();
                star2.SetValue(SfRatingItem.SelectedViewProperty, imageSelected2);
                star2.SetValue(SfRatingItem.UnSelectedViewProperty, imageUNSelected2);
                Data2.Add(star2);

                imageSelected3 = new Image { Source = "ic_filled_star" };
                imageUnSelected3 = new Image { Source = "" };
                star3 = new SfRatingItem();
                star3.SetValue(SfRatingItem.SelectedViewProperty, imageSelected3);
                star3.SetValue(SfRatingItem.UnSelectedViewProperty, imageUnSelected3);
                Data2.Add(star3);

                imageSelected4 = new Image { Source = "ic_filled_star" };
                imageUnSelected4 = new Image { Source = "" };
                star4 = new SfRatingItem();
                star4.SetValue(SfRatingItem.SelectedViewProperty, imageSelected4);
                star4.SetValue(SfRatingItem.UnSelectedViewProperty, imageUnSelected4);
                Data2.Add(star4);

                imageSelected5 = new Image { Source = "ic_filled_star" };
                imageUnSelected5 = new Image { Source = "" };
                star5 = new SfRatingItem();
                star5.SetValue(SfRatingItem.SelectedViewProperty, imageSelected5);
                star5.SetValue(SfRatingItem.UnSelectedViewProperty, imageUnSelected5);
                Data2.Add(star5);

                // Items is assigned only after all five stars are in the collection.
                ratingView.SetValue(SfRating.ItemsProperty, Data2);
                main.Children.Add(ratingView);

                // Row 1 of column 1 places name and date side by side, both centered vertically.
                stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(stackLayout, 1);
                Grid.SetColumn(stackLayout, 1);

                nameText = new Label
                {
                    Style = (Style)GetResource("SecondaryText"),
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.Center
                };
                nameText.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedBy));
                stackLayout.Children.Add(nameText);

                date = new Label
                {
                    Style = (Style)GetResource("SecondaryText"),
                    FontSize = 10,
                    TextColor = (Color)GetResource("SecondaryEntryBorderColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                // The format shows a three-letter month, a two-digit day and a four-digit year,
                // with month names taken from the current culture.
                date.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedAt), stringFormat: "{0:MMM dd, yyyy}");
                stackLayout.Children.Add(date);

                main.Children.Add(stackLayout);

                // The review label keeps the default column 0 and row 0 until both are set below,
                // so skipping them would overlap the image.
                review = new Label
                {
                    Style = (Style)GetResource("SecondaryText")
                };
                review.SetBinding(Label.TextProperty, nameof(ReviewViewModel.Review));
                Grid.SetColumn(review, 1);
                Grid.SetRow(review, 2);
                main.Children.Add(review);

                // The returned Grid has no binding context of its own and picks one up from
                // wherever it is placed.
                return main;
            }

            /// <summary>
            /// Looks only in the application resources, not in the page's own; a missing key yields
            /// null, which a Style cast accepts but a Color unboxing cast rejects with an
            /// exception.
            /// </summary>
            private static object GetResource(string key)
            {
                object value;
                return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}
