/*
 * Builds one list row in code: a two-column grid with a formatted date above a description on the
 * left, a large amount label spanning both rows on the right, and a one-unit-high separator
 * underneath. Colors and styles come from dynamic resources, so the row follows resource changes,
 * and the text comes from bindings resolved against the row's binding context.
 */
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Payment
{
    public partial class PaymentMethodsPage : ContentPage
    {
        private sealed partial class hw
        {
            internal object LoadDataTemplate()
            {
                // The stack holds the grid and then the separator, so the line is drawn beneath
                // the content.
                var rowLayout = new StackLayout();
                rowLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryBackgroundColor");

                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowSpacing = 0,
                    Padding = new Thickness(15, 0)
                };

                var createdAtLabel = new Label();
                // The format keeps a space before the day, and the date uses the date format of
                // the current culture.
                createdAtLabel.SetBinding(Label.TextProperty, new Binding("CreatedAt", stringFormat: "{0: dd MMM yyyy}"));
                createdAtLabel.SetDynamicResource(VisualElement.StyleProperty, "SecondaryText");
                createdAtLabel.SetDynamicResource(Label.TextColorProperty, "FifthTextColor");
                grid.Children.Add(createdAtLabel);

                var descLabel = new Label();
                descLabel.SetBinding(Label.TextProperty, new Binding("Desc"));
                descLabel.SetDynamicResource(VisualElement.StyleProperty, "SecondaryText");
                descLabel.FontSize = 13;
                // The column defaults to 0, so the description sits directly under the date.
                Grid.SetRow(descLabel, 1);
                grid.Children.Add(descLabel);

                var amountLabel = new Label();
                // An Amount of 12.5 is shown as "RM 12.5"; the value itself is not rounded or
                // padded.
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "RM {0}"));
                amountLabel.SetDynamicResource(VisualElement.StyleProperty, "PrimaryText");
                amountLabel.FontSize = 20;
                Grid.SetColumn(amountLabel, 1);
                // Spanning both rows in the star column, with end alignment, places the amount at
                // the right edge beside both left-hand labels.
                Grid.SetRowSpan(amountLabel, 2);
                amountLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                grid.Children.Add(amountLabel);

                rowLayout.Children.Add(grid);

                var separator = new BoxView();
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "LineSeparatorColor");
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;
                separator.HeightRequest = 1;
                rowLayout.Children.Add(separator);

                return rowLayout;
            }
        }
    }
}
