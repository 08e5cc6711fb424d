// Stand-in for Xamarin.Forms.PancakeView.DropShadow and its XAML markup extension {ShadowMarkup ...}.
using System;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class DropShadow
    {
        public float BlurRadius { get; set; }

        public float Opacity { get; set; }

        public Point Offset { get; set; }

        public Color Color { get; set; }
    }

    public class ShadowMarkupExtension : IMarkupExtension<DropShadow>
    {
        public float BlurRadius { get; set; }

        public float Opacity { get; set; }

        public Point Offset { get; set; }

        public Color Color { get; set; }

        public DropShadow ProvideValue(IServiceProvider serviceProvider)
        {
            return new DropShadow { BlurRadius = BlurRadius, Opacity = Opacity, Offset = Offset, Color = Color };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
