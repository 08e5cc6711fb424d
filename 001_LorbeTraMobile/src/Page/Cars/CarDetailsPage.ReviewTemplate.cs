/*
 * Builds in code the visual tree for one car review item. A three-row, two-column grid holds a
 * round reviewer photo across all rows of a fixed left column. The right column holds a read-only
 * five-star rating, then a line with the reviewer and date, then the review text. Every value
 * comes from bindings to ReviewViewModel property names, so the tree shows data only once a
 * BindingContext is set on it. Colors and styles come through Resource, which falls back to the
 * type's default when nothing usable is found.
 */
using System.Collections.ObjectModel;

using FFImageLoading.Forms;
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    public partial class CarDetailsPage : ContentPage
    {
        private sealed partial class ReviewTemplate
        {
            /// <summary>
            /// Each call creates a fresh set of controls and returns the root grid, so no control
            /// instance is shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 0
                };
                // Column 0 is fixed at 50 units for the photo, and column 1 takes the remaining
                // width.
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The star heights split the grid 1:1:2; with no row spacing, an 80-unit-tall item
                // gives rows of 20, 20 and 40.
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });

                // Reviewer photo
                var photo = new CachedImage
                {
                    DownsampleToViewSize = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill
                };
                photo.SetBinding(CachedImage.SourceProperty, nameof(ReviewViewModel.DisplayImage));

                // The 40x40 grid matches the frame size and paints the background color wherever
                // the image leaves space.
                var photoGrid = new Grid
                {
                    BackgroundColor = Resource<Color>("PrimaryBackgroundColor"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 40,
                    WidthRequest = 40
                };
                photoGrid.Children.Add(photo);

                // A corner radius of 20 is half the 40-unit size, which rounds the frame into a
                // circle.
                var photoFrame = new PancakeView
                {
                    CornerRadius = 20,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Style = Resource<Style>("ShadowCake"),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Border = new Border
                    {
                        Color = Resource<Color>("LineSeparatorColor"),
                        Thickness = 0
                    },
                    Content = photoGrid
                };
                // No column is set, so the frame stays in column 0 while spanning all three rows.
                Grid.SetRowSpan(photoFrame, 3);
                root.Children.Add(photoFrame);

                // Rating
                var rating = new SfRating
                {
                    StyleId = "rating",
                    EnableCustomView = true,
                    EnableViewRangeSelection = true,
                    ItemCount = 5,
                    IsEnabled = false,
                    ItemSize = 13,
                    VerticalOptions = LayoutOptions.Center,
                    RatingSettings = new SfRatingSettings
                    {
                        RatedFill = Resource<Color>("PrimaryButtonColor")
                    }
                };
                // The control is disabled, so it only displays Rate; with no row set it sits in
                // row 0.
                rating.SetBinding(SfRating.ValueProperty, nameof(ReviewViewModel.Rate));
                Grid.SetColumn(rating, 1);

                // Five items are built to match ItemCount; EnableCustomView makes the control draw
                // these images for rated positions.
                var ratingItems = new ObservableCollection<SfRatingItem>();
                for (int index = 0; index < 5; index++)
                {
                    ratingItems.Add(new SfRatingItem
                    {
                        SelectedView = new Image { Source = "ic_filled_star" },
                        UnSelectedView = new Image { Source = "" }
                    });
                }
                ratingItems[0].SelectedView.StyleId = "selectedView";
                rating.Items = ratingItems;
                root.Children.Add(rating);

                // Reviewer and date
                var reviewedBy = new Label
                {
                    Style = Resource<Style>("SecondaryText"),
                    FontSize = 10,
                    VerticalOptions = LayoutOptions.Center
                };
                reviewedBy.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedBy));

                var reviewedAt = new Label
                {
                    Style = Resource<Style>("SecondaryText"),
                    FontSize = 10,
                    TextColor = Resource<Color>("SecondaryEntryBorderColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                // The format shows an abbreviated month name, a two-digit day and a four-digit
                // year.
                reviewedAt.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedAt), stringFormat: "{0:MMM dd, yyyy}");

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                // The header takes the middle row of the right column, beside the photo.
                Grid.SetRow(header, 1);
                Grid.SetColumn(header, 1);
                header.Children.Add(reviewedBy);
                header.Children.Add(reviewedAt);
                root.Children.Add(header);

                // Review text
                var review = new Label
                {
                    Style = Resource<Style>("SecondaryText")
                };
                review.SetBinding(Label.TextProperty, nameof(ReviewViewModel.Review));
                Grid.SetColumn(review, 1);
                // Row 2 has twice the star weight of the others, giving the review text the most
                // room.
                Grid.SetRow(review, 2);
                root.Children.Add(review);

                return root;
            }

            /// <summary>
            /// Returns default(T) when there is no current application, the key is absent, or the
            /// stored value is not a T. For Style this is null, and for Color it is the struct's
            /// default value.
            /// </summary>
            private static T Resource<T>(string key)
            {
                // Short-circuit evaluation keeps Resources from being read when
                // Application.Current is null.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) && value is T typed)
                {
                    return typed;
                }

                return default(T);
            }
        }
    }
}
