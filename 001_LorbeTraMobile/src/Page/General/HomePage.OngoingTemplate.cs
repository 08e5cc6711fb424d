/*
 * Builds in code the item template for the ongoing-rentals list on the home page. Each item is a
 * rounded, shadowed card: a status icon down the left, and beside it the status text, the car name
 * with a plate badge, and the start–end time range. Styles and colors are looked up by key, first
 * in the page's resources and then in the application's. Tapping a card passes that item to a
 * command on the binding context of OnGoingSL.
 */
using System;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.ViewModel.General;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own dictionary first, so a page-level key overrides an
        /// application-level one. Otherwise it uses the application dictionary's indexer, so a key
        /// missing from both fails there instead of returning a default. A value of the wrong type
        /// fails at the cast.
        /// </summary>
        T GetStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Each access creates a new DataTemplate, and the list runs the factory below once for
        /// each item view it builds.
        /// </summary>
        DataTemplate LoadDataTemplate =>

            new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The command lives on the list's binding context, not on the item, so the
                // binding's source is OnGoingSL and its path goes into that element's
                // BindingContext.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectOnGoingListCommand", source: OnGoingSL));
                // The path "." makes the parameter the whole item bound to this cell.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var statusIcon = new Image
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 65,
                    WidthRequest = 65
                };
                statusIcon.SetBinding(Image.SourceProperty, "RentalDisplayStatusIcon");
                // The icon takes column 0 (80 units wide) across all three rows, so the three text
                // rows stack beside it.
                Grid.SetRowSpan(statusIcon, 3);

                var statusText = new Label
                {
                    Style = GetStaticResource<Style>("SecondaryText"),
                    FontSize = 15,
                    TextColor = GetStaticResource<Color>("PrimaryTextColor")
                };
                statusText.SetBinding(Label.TextProperty, "RentalDisplayStatusText");
                // No row is set, so the status text sits in row 0 of the text column.
                Grid.SetColumn(statusText, 1);

                var carName = new Label
                {
                    Style = GetStaticResource<Style>("PlacholderColor"),
                    TextColor = GetStaticResource<Color>("PrimaryTextColor")
                };
                carName.SetBinding(Label.TextProperty, "CarDisplayName");

                var plateNumber = new Label
                {
                    Style = GetStaticResource<Style>("TertiaryText"),
                    TextColor = GetStaticResource<Color>("PrimaryBackgroundColor")
                };
                plateNumber.SetBinding(Label.TextProperty, "PlateNumber");

                var carInfo = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        carName,
                        new Frame {
                            BackgroundColor = GetStaticResource<Color>("PrimaryTextColor"),
                            Padding = new Thickness(5,2),
                            VerticalOptions = LayoutOptions.Center,
                            HasShadow = false,
                            Content = plateNumber
                        }
                    }
                };
                Grid.SetColumn(carInfo, 1);
                Grid.SetRow(carInfo, 1);

                var startSpan = new Span();
                // With an English culture, the start span gives for example "05 Mar, 02:30PM "
                // with a trailing space, and the end span gives " 07 Mar, 10:00AM" with a leading
                // space. Joined with " - ", that shows "05 Mar, 02:30PM  -  07 Mar, 10:00AM".
                startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", stringFormat: "{0:dd MMM, hh:mmtt }"));
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", stringFormat: "{0: dd MMM, hh:mmtt}"));

                var rentalTime = new Label
                {
                    Style = GetStaticResource<Style>("PlacholderColor"),
                    TextColor = GetStaticResource<Color>("PrimaryTextColor"),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            startSpan,
                            new Span{ Text = " - " },
                            endSpan
                        }
                    }
                };
                Grid.SetColumn(rentalTime, 1);
                Grid.SetRow(rentalTime, 2);

                var card = new Xamarin.Forms.PancakeView.PancakeView
                {
                    BackgroundColor = GetStaticResource<Color>("PrimaryBackgroundColor"),
                    Padding = 15,
                    Style = GetStaticResource<Style>("ShadowCake"),
                    CornerRadius = 10,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = new Grid
                    {
                        ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("80,*"),
                        RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto"),
                        RowSpacing = 5,
                        Children =
                        {
                            statusIcon,
                            statusText,
                            carInfo,
                            rentalTime
                        }
                    }
                };
                // The gesture is attached to the card, so a tap anywhere on it fires the command,
                // not only a tap on one label.
                card.GestureRecognizers.Add(tapGesture);

                // The outer grid's padding of 5 leaves a gap between neighbouring cards, filled
                // with the page background color, so each card's shadow and rounded corners stay
                // visible.
                return new Grid {
                        BackgroundColor = GetStaticResource<Color>("PrimaryBackgroundColor"),
                        RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto"),
                        Padding = 5,
                        Children =
                        {
                            card
                        }
                    };
            });
    }
}
