/*
 * Builds, in code, a tappable card view for one owner car, with a photo, a display name and a
 * number-plate badge. Every binding except the command's resolves against the card's own binding
 * context, the car item, so the card can be reused for each car.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage
    {

        object LoadOwnerCarTemplate()
        {
            var selectCarGesture = new TapGestureRecognizer();
            // The card's context is the car, not the page, so the command is looked up through
            // OwnerCarsSL's BindingContext; the "." parameter passes the tapped car item itself.
            selectCarGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectOwnerCarCommand", source: OwnerCarsSL));
            selectCarGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            // DownsampleToViewSize decodes the image near its displayed size, and AspectFill crops
            // it to fill the fixed 130-unit height.
            var carImage = new CachedImage
            {
                DownsampleToViewSize = true,
                HeightRequest = 130,
                Aspect = Aspect.AspectFill,
            };
            carImage.SetBinding(CachedImage.SourceProperty, new Binding("FirstImageUrl"));

            var displayNameLabel = new Label
            {
                Style = Application.Current.Resources["SecondaryText"] as Style,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            displayNameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));

            // The text uses the background colour and sits on a Frame filled with
            // PrimaryTextColor, so the plate shows as an inverted badge.
            var numberPlateLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                Style = Application.Current.Resources["TertiaryText"] as Style
            };
            numberPlateLabel.SetBinding(Label.TextProperty, new Binding("CarNumberPlate"));

            // The ResourceDictionary indexer throws for a missing key, and the Color casts throw
            // on a wrong type, while "as Style" just yields null.
            return new PancakeView
            {
                StyleId = "CarCard",
                BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                Style = Application.Current.Resources["ShadowCake"] as Style,
                Content = new StackLayout
                {
                    Spacing = 5,
                    GestureRecognizers =
        {
        selectCarGesture
        },
                    Children =
        {
        carImage,

        new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection {new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
            new ColumnDefinition {Width = GridLength.Star}},
            Padding = new Thickness(10, 5, 10, 10),
            Children =
            {
            displayNameLabel,
            {
            new Frame
            {
                // Added at column 1, row 0 of a 2:1 star grid, so the badge takes a third of the
                // width beside the name.
                Padding = new Thickness(5, 2),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["PrimaryTextColor"],
                Content = numberPlateLabel,

            }, 1, 0
            },
            }
        },
        }
                },
                WidthRequest = 220,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 10, 5, 10),
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("10"),

            };
        }
    }
}
