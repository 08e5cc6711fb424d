// Stand-in for Xamarin.Forms.PancakeView.PancakeView: a ContentView with corner radius, border and shadow.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PancakeView)bindable).OnBorderChanged());

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null);

        public PancakeView()
        {
            // Each view gets its own border, so code that recolours `view.Border` changes only that view.
            Border = new Border();
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            OnBorderChanged();
        }

        // The border binds against the view's data, as the app's `border.SetBinding(Border.ColorProperty, ..)` expects.
        private void OnBorderChanged()
        {
            if (Border != null)
            {
                SetInheritedBindingContext(Border, BindingContext);
            }
        }
    }
}
