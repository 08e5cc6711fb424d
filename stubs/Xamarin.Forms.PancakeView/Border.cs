// Stand-in for Xamarin.Forms.PancakeView.Border: the colour, thickness and dash pattern of a PancakeView's outline.
namespace Xamarin.Forms.PancakeView
{
    public class Border : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public static readonly BindableProperty DashPatternProperty =
            BindableProperty.Create(nameof(DashPattern), typeof(DashPattern), typeof(Border), null);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public int Thickness
        {
            get => (int)GetValue(ThicknessProperty);
            set => SetValue(ThicknessProperty, value);
        }

        public DashPattern DashPattern
        {
            get => (DashPattern)GetValue(DashPatternProperty);
            set => SetValue(DashPatternProperty, value);
        }
    }
}
