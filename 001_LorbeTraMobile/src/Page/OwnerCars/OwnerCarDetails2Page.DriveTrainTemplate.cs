/*
 * Builds the data template for drive-train choices: each item becomes a tappable framed label
 * whose background follows the item's IsSelected value and whose tap sends the item to the page's
 * select command.
 */
using FreshMvvm;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarDetails2Page : ContentPage
    {
        private DataTemplate CreateDriveTrainItemTemplate()
        {
            // The factory runs for each item the list displays, so every item gets its own frame
            // and label.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    CornerRadius = 5f,
                    HasShadow = false,
                    Padding = new Thickness(15, 5),
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectBoolToObjectConverter")));
                // The source is DriveTrainLayout because the frame's own binding context is the
                // item, so the command is read from the layout's binding context instead.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectDriveTypeCommand", source: DriveTrainLayout));
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                // "." passes the bound item itself as the command argument.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                var label = new Label();
                label.SetBinding(Label.TextProperty, "FormattedValue");
                label.Style = (Style)FindResource("Field");
                label.HorizontalTextAlignment = TextAlignment.Center;

                frame.Content = label;
                return frame;
            });
        }
    }
}
