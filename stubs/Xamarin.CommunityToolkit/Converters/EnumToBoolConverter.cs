// Stand-in for Xamarin.CommunityToolkit.Converters.EnumToBoolConverter: true when the bound enum value equals the converter parameter.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public class EnumToBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
