/*
 * Builds the data template for one car feature tile. The tile's background follows the item's
 * IsSelected flag through a converter resource, and a tap runs SelectCarFeaturesCommand with the
 * item as its parameter. Inside, a 25x25 image bound to ImageUrl sits above a small centred label
 * bound to Name.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarDetails2Page : ContentPage
    {
        private DataTemplate CreateFeatureItemTemplate()
        {
            // The factory runs for each item the template is applied to, so every tile gets its
            // own frame, image and label.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    CornerRadius = 5,
                    HasShadow = false,
                    WidthRequest = 70,
                    HeightRequest = 90,
                    Padding = new Thickness(15),
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectBoolToObjectConverter")));
                // The source is FeaturesLayout because a tile's own BindingContext is the feature
                // item, so the command is reached through the layout's context instead.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectCarFeaturesCommand", source: FeaturesLayout));
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                // "." passes the whole bound item, which tells the command which feature was
                // tapped.
                frame.SetBinding(TouchEffect.CommandParameterProperty, ".");

                var stack = new StackLayout();

                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 25,
                    WidthRequest = 25
                };
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                stack.Children.Add(image);

                var label = new Label
                {
                    Style = (Style)FindResource("Field"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 11
                };
                label.SetBinding(Label.TextProperty, "Name");
                stack.Children.Add(label);

                frame.Content = stack;
                return frame;
            });
        }
    }
}
