/*
 * Builds in code the visual tree for one item of an upcoming-trips list. The tree is a padded
 * outer grid holding a rounded, shadow-styled card, and the card's inner grid shows a status icon,
 * status text, car name with a plate badge, and a start–end time range, all bound to TripViewModel
 * properties. Styles, colors and named elements are found by scanning parentValues in order, and
 * styles and colors then fall back to the application resources. Tapping the card runs
 * SelectUpcomingListCommand from the binding context of the element named "UpComingSL".
 */
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        private sealed partial class iw
        {
            /// <summary>
            /// Both lookups iterate this array without a null check, so it must be assigned before
            /// LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues;
            internal HomePage root;

            /// <summary>
            /// Creates a fresh set of controls on every call, so each list item gets its own tree,
            /// and the bindings resolve against whatever binding context the item inherits.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid grid2 = new Grid();
                grid2.Padding = new Thickness(5.0);
                // A key found in no VisualElement ancestor falls back to the application
                // dictionary, whose indexer throws when the key is absent, so every key used here
                // must exist somewhere.
                grid2.BackgroundColor = (Color)FindResource("PrimaryBackgroundColor");
                grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                PancakeView pancakeView = new PancakeView();
                pancakeView.CornerRadius = new CornerRadius(10.0);
                pancakeView.Padding = new Thickness(15.0);
                pancakeView.VerticalOptions = LayoutOptions.Start;
                pancakeView.HorizontalOptions = LayoutOptions.FillAndExpand;
                pancakeView.BackgroundColor = (Color)FindResource("PrimaryBackgroundColor");
                pancakeView.Style = (Style)FindResource("ShadowCake");

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The command lives on the list's context rather than on the item, so the path
                // reaches through the named element's BindingContext; the "." parameter passes the
                // tapped item itself.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectUpcomingListCommand", source: FindByName("UpComingSL")));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                pancakeView.GestureRecognizers.Add(tapGestureRecognizer);

                Grid grid = new Grid();
                // Column 0 is fixed at 80 units for the icon and column 1 takes the remaining
                // width; the three auto rows hold the status text, the car and plate row, and the
                // time range.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80.0) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowSpacing = 5.0;

                Image image = new Image();
                image.SetBinding(Image.SourceProperty, nameof(TripViewModel.RentalDisplayStatusIcon));
                // Column 0 is the default, so the icon spans all three rows on the left and stays
                // centered beside the text block.
                Grid.SetRowSpan(image, 3);
                image.VerticalOptions = LayoutOptions.CenterAndExpand;
                image.HorizontalOptions = LayoutOptions.CenterAndExpand;
                image.HeightRequest = 65.0;
                image.WidthRequest = 65.0;
                grid.Children.Add(image);

                Label label = new Label();
                label.SetBinding(Label.TextProperty, nameof(TripViewModel.RentalDisplayStatusText));
                Grid.SetColumn(label, 1);
                label.Style = (Style)FindResource("SecondaryText");
                label.FontSize = 15.0;
                label.TextColor = (Color)FindResource("PrimaryTextColor");
                grid.Children.Add(label);

                StackLayout stackLayout = new StackLayout();
                Grid.SetColumn(stackLayout, 1);
                Grid.SetRow(stackLayout, 1);
                stackLayout.Orientation = StackOrientation.Horizontal;

                Label label2 = new Label();
                label2.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));
                label2.Style = (Style)FindResource("PlacholderColor");
                label2.TextColor = (Color)FindResource("PrimaryTextColor");
                stackLayout.Children.Add(label2);

                // Badge colors are the reverse of the card's, with PrimaryTextColor as background
                // and PrimaryBackgroundColor for the plate text.
                Frame frame = new Frame();
                frame.Padding = new Thickness(5.0, 2.0);
                frame.VerticalOptions = LayoutOptions.Center;
                frame.HasShadow = false;
                frame.BackgroundColor = (Color)FindResource("PrimaryTextColor");

                Label label3 = new Label();
                label3.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));
                label3.Style = (Style)FindResource("TertiaryText");
                label3.TextColor = (Color)FindResource("PrimaryBackgroundColor");
                frame.Content = label3;
                stackLayout.Children.Add(frame);
                grid.Children.Add(stackLayout);

                Label label4 = new Label();
                Grid.SetColumn(label4, 1);
                Grid.SetRow(label4, 2);
                label4.Style = (Style)FindResource("PlacholderColor");
                label4.TextColor = (Color)FindResource("PrimaryTextColor");

                FormattedString formattedString = new FormattedString();
                Span span = new Span();
                // hh gives a 12-hour hour with a leading zero, tt adds the AM/PM designator, and
                // the space before the closing brace is output literally.
                span.SetBinding(Span.TextProperty, new Binding(nameof(TripViewModel.StartTime), stringFormat: "{0:dd MMM, hh:mmtt }"));
                formattedString.Spans.Add(span);
                Span span2 = new Span();
                span2.Text = " - ";
                formattedString.Spans.Add(span2);
                Span span3 = new Span();
                // The leading space in this format is also literal, so the range shows two spaces
                // on each side of the dash.
                span3.SetBinding(Span.TextProperty, new Binding(nameof(TripViewModel.EndTime), stringFormat: "{0: dd MMM, hh:mmtt}"));
                formattedString.Spans.Add(span3);
                label4.FormattedText = formattedString;
                grid.Children.Add(label4);

                pancakeView.Content = grid;
                grid2.Children.Add(pancakeView);
                return grid2;
            }

            private object FindResource(string key)
            {
                // Earlier entries win over later ones and over application-level resources.
                foreach (object parent in parentValues)
                {
                    // Only VisualElement entries are searched, and other objects in the array are
                    // skipped.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                return Application.Current.Resources[key];
            }

            private object FindByName(string name)
            {
                foreach (object parent in parentValues)
                {
                    // Objects with no attached name scope are skipped through the
                    // null-conditional, and the first scope that knows the name supplies the
                    // result.
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable)?.FindByName(name) is object target)
                        return target;
                }
                // When no scope has the name, null is returned and the tap binding gets a null
                // source.
                return null;
            }
        }
    }
}
