// Stand-in for Syncfusion.SfRating.XForms.SfRatingSettings: fill and stroke of rated and unrated stars.
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRatingSettings : BindableObject
    {
        public static readonly BindableProperty RatedFillProperty =
            BindableProperty.Create(nameof(RatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty RatedStrokeColorProperty =
            BindableProperty.Create(nameof(RatedStrokeColor), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty RatedStrokeWidthProperty =
            BindableProperty.Create(nameof(RatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 0d);

        public static readonly BindableProperty UnRatedFillProperty =
            BindableProperty.Create(nameof(UnRatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty UnRatedStrokeColorProperty =
            BindableProperty.Create(nameof(UnRatedStrokeColor), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty UnRatedStrokeWidthProperty =
            BindableProperty.Create(nameof(UnRatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 0d);

        public Color RatedFill
        {
            get => (Color)GetValue(RatedFillProperty);
            set => SetValue(RatedFillProperty, value);
        }

        public Color RatedStrokeColor
        {
            get => (Color)GetValue(RatedStrokeColorProperty);
            set => SetValue(RatedStrokeColorProperty, value);
        }

        public double RatedStrokeWidth
        {
            get => (double)GetValue(RatedStrokeWidthProperty);
            set => SetValue(RatedStrokeWidthProperty, value);
        }

        public Color UnRatedFill
        {
            get => (Color)GetValue(UnRatedFillProperty);
            set => SetValue(UnRatedFillProperty, value);
        }

        public Color UnRatedStrokeColor
        {
            get => (Color)GetValue(UnRatedStrokeColorProperty);
            set => SetValue(UnRatedStrokeColorProperty, value);
        }

        public double UnRatedStrokeWidth
        {
            get => (double)GetValue(UnRatedStrokeWidthProperty);
            set => SetValue(UnRatedStrokeWidthProperty, value);
        }
    }
}
