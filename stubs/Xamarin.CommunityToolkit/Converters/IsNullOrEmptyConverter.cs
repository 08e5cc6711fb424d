// Stand-in for Xamarin.CommunityToolkit.Converters.IsNullOrEmptyConverter: true for null or a blank string.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public class IsNullOrEmptyConverter : IValueConverter, IMarkupExtension
    {
        internal static bool IsNullOrEmpty(object value) => value == null || (value is string text && string.IsNullOrWhiteSpace(text));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => IsNullOrEmpty(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
