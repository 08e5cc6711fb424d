// Stand-in for Xamarin.CommunityToolkit.Converters.BoolToObjectConverter (and its generic form): TrueObject for true, FalseObject for false.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters
{
    public class BoolToObjectConverter : BoolToObjectConverter<object>
    {
    }

    public class BoolToObjectConverter<TObject> : IValueConverter, IMarkupExtension
    {
        public TObject TrueObject { get; set; }

        public TObject FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (bool)value ? TrueObject : FalseObject;

        /// <summary>
        /// The toolkit converts back, to whether the value equals TrueObject; this stub throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
