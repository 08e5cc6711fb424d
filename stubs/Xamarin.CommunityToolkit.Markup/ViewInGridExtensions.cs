// Stand-in for Xamarin.CommunityToolkit.Markup's grid extensions: place a view in a Grid row/column and return it for chaining.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class ViewInGridExtensions
    {
        public static TView Row<TView>(this TView view, int row)
            where TView : BindableObject
        {
            Grid.SetRow(view, row);
            return view;
        }

        public static TView Column<TView>(this TView view, int column)
            where TView : BindableObject
        {
            Grid.SetColumn(view, column);
            return view;
        }

        public static TView RowSpan<TView>(this TView view, int span)
            where TView : BindableObject
        {
            Grid.SetRowSpan(view, span);
            return view;
        }
    }
}
