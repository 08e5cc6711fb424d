using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Rental {
    public partial class AllRentalPage : global::Xamarin.Forms.ContentPage {
        
        private partial class go {
            internal object[] parentValues;
            
            internal object LoadDataTemplate() {
                var root = new Grid {
                    Padding = new Thickness(5),
                    BackgroundColor = (Color)FindResource("PrimaryBackgroundColor")
                };
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var card = new global::Xamarin.Forms.PancakeView.PancakeView {
                    Padding = new Thickness(15),
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = (Color)FindResource("PrimaryBackgroundColor"),
                    Style = (Style)FindResource("ShadowCake")
                };
                card.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(10));

                var content = new Grid {
                    RowSpacing = 5
                };
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var statusIcon = new Image {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 65,
                    WidthRequest = 65
                };
                statusIcon.SetBinding(Image.SourceProperty, "RentalDisplayStatusIcon");
                Grid.SetRowSpan(statusIcon, 3);
                content.Children.Add(statusIcon);

                var statusLabel = new Label {
                    Style = (Style)FindResource("SecondaryText"),
                    FontSize = 15,
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                statusLabel.SetBinding(Label.TextProperty, "RentalDisplayStatusText");
                Grid.SetColumn(statusLabel, 1);
                content.Children.Add(statusLabel);

                var carRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(carRow, 1);
                Grid.SetRow(carRow, 1);

                var carNameLabel = new Label {
                    Style = (Style)FindResource("PlacholderColor"),
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                carNameLabel.SetBinding(Label.TextProperty, "CarDisplayName");
                carRow.Children.Add(carNameLabel);

                var plateFrame = new Frame {
                    Padding = new Thickness(5, 2),
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = (Color)FindResource("PrimaryTextColor")
                };
                var plateLabel = new Label {
                    Style = (Style)FindResource("TertiaryText"),
                    TextColor = (Color)FindResource("PrimaryBackgroundColor")
                };
                plateLabel.SetBinding(Label.TextProperty, "PlateNumber");
                plateFrame.Content = plateLabel;
                carRow.Children.Add(plateFrame);
                content.Children.Add(carRow);

                var periodLabel = new Label {
                    Style = (Style)FindResource("PlacholderColor"),
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                Grid.SetColumn(periodLabel, 1);
                Grid.SetRow(periodLabel, 2);

                var startSpan = new Span();
                startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", stringFormat: "{0:dd MMM, hh:mmtt }"));
                var separatorSpan = new Span { Text = " - " };
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", stringFormat: "{0: dd MMM, hh:mmtt}"));

                var period = new FormattedString();
                period.Spans.Add(startSpan);
                period.Spans.Add(separatorSpan);
                period.Spans.Add(endSpan);
                periodLabel.FormattedText = period;
                content.Children.Add(periodLabel);

                card.Content = content;
                root.Children.Add(card);
                return root;
            }

            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                            return value;
                        }
                    }
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
