using Xamarin.Forms;

namespace LorbeTra.Mobile.CustomControl
{
    /// <summary>
    /// A row of stars drawn by the platform's rating bar. Only Rating is bindable; the other
    /// settings are read once, when the native bar is built.
    /// </summary>
    public class CustomRatingBar : View
    {
        /// <summary>
        /// TwoWay by default, so a rating the user taps flows back to the binding source.
        /// </summary>
        public static readonly BindableProperty RatingProperty = BindableProperty.Create(
           propertyName: nameof(Rating),
           returnType: typeof(float),
           declaringType: typeof(CustomRatingBar),
           defaultValue: 0f,
           defaultBindingMode: BindingMode.TwoWay);

        public float Rating
        {
            get => (float)GetValue(RatingProperty);
            set => SetValue(RatingProperty, value);
        }

        public int MaxStars { get; set; } = 5;

        public bool IsSmallStyle { get; set; }

        /// <summary>
        /// A read-only bar shows Rating but reports no taps.
        /// </summary>
        public bool IsReadonly { get; set; }

        public Color FillColor { get; set; } = Color.Gold;

        /// <summary>
        /// Called by the platform renderer when the user changes the stars.
        /// </summary>
        public void OnRatingChanged(float rating)
        {
            Rating = rating;
        }
    }
}
