// Stand-in for Syncfusion.XForms.Shimmer.ShimmerView: a placeholder block with rounded corners inside a shimmer's custom view.
using Xamarin.Forms;

namespace Syncfusion.XForms.Shimmer
{
    public class ShimmerView : View
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(ShimmerView), 0d);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
