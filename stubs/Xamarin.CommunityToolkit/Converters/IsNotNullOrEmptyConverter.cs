// Stand-in for Xamarin.CommunityToolkit.Converters.IsNotNullOrEmptyConverter: true for anything but null or a blank string.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public class IsNotNullOrEmptyConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !IsNullOrEmptyConverter.IsNullOrEmpty(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
