// Stand-in for Xamarin.CommunityToolkit.Markup.GridRowsColumns: builds Grid row and column definitions from sizes.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class GridRowsColumns
    {
        public static GridLength Auto => GridLength.Auto;

        public static GridLength Star => GridLength.Star;

        public static class Rows
        {
            public static RowDefinitionCollection Define(params GridLength[] heights)
            {
                var rows = new RowDefinitionCollection();
                foreach (var height in heights)
                {
                    rows.Add(new RowDefinition { Height = height });
                }

                return rows;
            }
        }

        public static class Columns
        {
            public static ColumnDefinitionCollection Define(params GridLength[] widths)
            {
                var columns = new ColumnDefinitionCollection();
                foreach (var width in widths)
                {
                    columns.Add(new ColumnDefinition { Width = width });
                }

                return columns;
            }
        }
    }
}
