// Stand-in for Xamarin.Forms.PancakeView.DashPattern: the dash and gap lengths of a border, written in XAML as "0,0,5,6".
using System.Linq;

namespace Xamarin.Forms.PancakeView
{
    [TypeConverter(typeof(DashPatternTypeConverter))]
    public class DashPattern
    {
        public DashPattern(params int[] pattern)
        {
            Pattern = pattern;
        }

        public int[] Pattern { get; }
    }

    public class DashPatternTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new DashPattern(value.Split(',').Select(part => int.Parse(part.Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
