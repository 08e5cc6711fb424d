// Stand-in for Xamarin.CommunityToolkit.Converters.InvertedBoolConverter: true becomes false and false becomes true.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        /// <summary>
        /// This stub throws; the toolkit's converter inverts back too.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
