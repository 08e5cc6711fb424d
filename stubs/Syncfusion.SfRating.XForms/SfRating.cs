// Stand-in for Syncfusion.SfRating.XForms.SfRating: a rating view whose Value is bound two-way, with its item and look settings.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRating : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay);

        public static readonly BindableProperty ItemCountProperty =
            BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 0d);

        public static readonly BindableProperty ItemPaddingProperty =
            BindableProperty.Create(nameof(ItemPadding), typeof(double), typeof(SfRating), 0d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfRating), 0d);

        public static readonly BindableProperty PrecisionProperty =
            BindableProperty.Create(nameof(Precision), typeof(Precision), typeof(SfRating), Precision.Standard);

        public static readonly BindableProperty UserInteractionModeProperty =
            BindableProperty.Create(nameof(UserInteractionMode), typeof(UserInteractionMode), typeof(SfRating), UserInteractionMode.Full);

        public static readonly BindableProperty AllowLongPressRepeatingProperty =
            BindableProperty.Create(nameof(AllowLongPressRepeating), typeof(bool), typeof(SfRating), false);

        public static readonly BindableProperty EnableCustomViewProperty =
            BindableProperty.Create(nameof(EnableCustomView), typeof(bool), typeof(SfRating), false);

        public static readonly BindableProperty EnableViewRangeSelectionProperty =
            BindableProperty.Create(nameof(EnableViewRangeSelection), typeof(bool), typeof(SfRating), false);

        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create(nameof(RatingSettings), typeof(SfRatingSettings), typeof(SfRating), null);

        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(ObservableCollection<SfRatingItem>), typeof(SfRating), null);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int ItemCount
        {
            get => (int)GetValue(ItemCountProperty);
            set => SetValue(ItemCountProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public double ItemPadding
        {
            get => (double)GetValue(ItemPaddingProperty);
            set => SetValue(ItemPaddingProperty, value);
        }

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public Precision Precision
        {
            get => (Precision)GetValue(PrecisionProperty);
            set => SetValue(PrecisionProperty, value);
        }

        public UserInteractionMode UserInteractionMode
        {
            get => (UserInteractionMode)GetValue(UserInteractionModeProperty);
            set => SetValue(UserInteractionModeProperty, value);
        }

        public bool AllowLongPressRepeating
        {
            get => (bool)GetValue(AllowLongPressRepeatingProperty);
            set => SetValue(AllowLongPressRepeatingProperty, value);
        }

        public bool EnableCustomView
        {
            get => (bool)GetValue(EnableCustomViewProperty);
            set => SetValue(EnableCustomViewProperty, value);
        }

        public bool EnableViewRangeSelection
        {
            get => (bool)GetValue(EnableViewRangeSelectionProperty);
            set => SetValue(EnableViewRangeSelectionProperty, value);
        }

        public SfRatingSettings RatingSettings
        {
            get => (SfRatingSettings)GetValue(RatingSettingsProperty);
            set => SetValue(RatingSettingsProperty, value);
        }

        public ObservableCollection<SfRatingItem> Items
        {
            get => (ObservableCollection<SfRatingItem>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }
    }

    public enum Precision
    {
        Standard
    }

    public enum UserInteractionMode
    {
        Full
    }
}
