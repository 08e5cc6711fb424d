/*
 * Builds the visual template for each weekday item on the page: a small bordered frame holding a
 * centred label bound to the item's DisplayValue. The frame's background follows the item's
 * IsSelected flag through a converter. Tapping the frame runs the page model's
 * SelectWeekdayCommand with the item itself as the parameter. Styles, colours and the converter
 * are looked up in the page's resources first, then in the application's.
 */
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class AddWeekdayPage : ContentPage
    {
        private DataTemplate CreateWeekdayItemTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own frame and label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = (Style)FindResource("PrimaryText"),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "DisplayValue");

                // Corner radius depends on the platform: 50 on Android, 18 on iOS and 0 elsewhere.
                var frame = new Frame
                {
                    WidthRequest = 15d,
                    HeightRequest = 15d,
                    BorderColor = (Color)FindResource("OwnerPrimaryBackgroundColor"),
                    HasShadow = false,
                    Padding = new Thickness(10d),
                    Margin = new Thickness(5d),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = Device.RuntimePlatform == Device.Android
                        ? 50f
                        : Device.RuntimePlatform == Device.iOS ? 18f : 0f,
                    Content = label
                };

                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectBoolToObjectConverter")));
                // The command comes from the BindingContext of the element named DayOfWeekLayout,
                // not from the item, whose own context is the weekday.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectWeekdayCommand", source: this.FindByName<Element>("DayOfWeekLayout")));
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                // The "." path passes the whole item as the command parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                return frame;
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // This fallback runs only when the page has no entry for the key; the application's
            // indexer throws if the key is missing there too.
            return Application.Current.Resources[key];
        }
    }
}
