/*
 * Builds in code the item template for a seat-type picker. Each item becomes a tappable frame
 * whose label shows the item's FormattedValue and whose background follows IsSelected through a
 * converter looked up by key. Tapping runs SelectSeatsTypeCommand, taken from SeatsLayout's
 * binding context, with the item itself as parameter.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarDetails2Page : ContentPage
    {
        private DataTemplate CreateSeatsTypeTemplate()
        {
            return new DataTemplate(() =>
            {
                var Label = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = FindStaticResource("Field") as Style
                };

                Label.SetBinding(Label.TextProperty, "FormattedValue");

                var frame = new Frame
                {
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = new Thickness(15, 5),
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = Label
                };

                // If the converter key is not found, no converter is set and IsSelected is bound
                // unconverted.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: FindStaticResource("SelectBoolToObjectConverter") as IValueConverter));
                // The source is SeatsLayout because each frame's own binding context is its item,
                // not the page's view model.
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.SelectSeatsTypeCommand", source: SeatsLayout));
                TouchEffect.SetNativeAnimation(frame, true);
                // "." binds the whole item, so the command receives the tapped seat type.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                return frame;
            });
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's, and returns null when
        /// neither has the key, so the callers' as-casts yield null instead of throwing.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
