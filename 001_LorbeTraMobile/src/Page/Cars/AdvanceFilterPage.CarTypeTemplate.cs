/*
 * Builds the item template for the car type choices: each item is a rounded frame holding a
 * centred label bound to the item's car type. The label's text colour and the frame's background
 * both follow the item's selection flag through converters. Tapping a frame runs a command taken
 * from the surrounding layout's binding context and passes the item. Styles and converters are
 * looked up in the page's resources first, then in the application's.
 */
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Cars
{
    public partial class AdvanceFilterPage : ContentPage
    {
        private DataTemplate CreateCarTypeTemplate()
        {
            // The factory runs once for each item, so every item gets its own label and frame.
            var view = new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, nameof(CarTypeViewModel.CarType));
                label.Style = (Style)FindResource("PageTitle");
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.SetBinding(Label.TextColorProperty,
                    new Binding(nameof(CarTypeViewModel.IsSelected),
                        converter: (IValueConverter)FindResource("CarTypesTextBoolToObjectConverter")));

                var frame = new Frame
                {
                    CornerRadius = 5,
                    HasShadow = false,
                };
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding(nameof(CarTypeViewModel.IsSelected),
                        converter: (IValueConverter)FindResource("CarTypesBoolToObjectConverter")));
                frame.Padding = new Thickness(20, 5);
                frame.Margin = new Thickness(7, 5);
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The source is the element named carTypeLayout, so the command comes from that
                // element's binding context rather than from the item.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectCarTypesCommand", source: FindByName("carTypeLayout")));
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                // A "." path passes the item's own binding context, the car type item, as the
                // command parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, ".");
                frame.Content = label;

                return frame;
            });

            return view;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The indexer throws when neither dictionary holds the key.
            return Application.Current.Resources[key];
        }
    }
}
