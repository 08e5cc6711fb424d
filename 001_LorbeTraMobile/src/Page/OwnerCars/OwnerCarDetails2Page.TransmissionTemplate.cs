/*
 * Builds, in code, the item template for the transmission type list. Each item is a rounded frame
 * around a centered label bound to FormattedValue. Its background follows IsSelected through a
 * converter. A touch effect sends the item to the selection command on TranmissionLayout's binding
 * context. Resources come from FindResource, page first and then application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using LorbeTra.Mobile.PageModel.OwnerCars;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Effects;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerCarDetails2Page : ContentPage
    {
        public ICommand SelectTranmissionTypeCommand;

        /// <summary>
        /// Item template of the transmission type list: a tile that highlights when selected
        /// and passes its item to the page model's selection command.
        /// </summary>
        private DataTemplate CreateTranmissionTypeTemplate()
        {
            // The factory runs once for each realized item, so each item gets its own label and
            // frame.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = (Style)FindResource("Field"),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "FormattedValue");

                var frame = new Frame
                {
                    CornerRadius = 5,
                    HasShadow = false,
                    Padding = new Thickness(15, 5),
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = label
                };
                frame.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectBoolToObjectConverter")));
                // Each item's BindingContext is the item itself, so the command is reached through
                // TranmissionLayout's context instead.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectTranmissionTypeCommand", source: TranmissionLayout));
                TouchEffect.SetNativeAnimation(frame, true);
                // The "." path passes the whole item as the command parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                return frame;
            });
        }

        /// <summary>
        /// Page entries win over application entries. A missing key returns null, so the casts
        /// above give a null style or converter rather than throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
