// Stand-in for Syncfusion.XForms.Shimmer.SfShimmer: shows CustomView (the loading placeholder) while IsActive, else Content.
using Xamarin.Forms;

namespace Syncfusion.XForms.Shimmer
{
    public class SfShimmer : ContentView
    {
        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), false,
                propertyChanged: (bindable, oldValue, newValue) => ((SfShimmer)bindable).ShowCurrent());

        public static new readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfShimmer), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfShimmer)bindable).ShowCurrent());

        public static readonly BindableProperty CustomViewProperty =
            BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfShimmer)bindable).ShowCurrent());

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfShimmer), Color.Default);

        public static readonly BindableProperty WaveColorProperty =
            BindableProperty.Create(nameof(WaveColor), typeof(Color), typeof(SfShimmer), Color.Default);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        // The view shown once loading is over. ContentView.Content holds whichever view is shown now.
        public new View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public View CustomView
        {
            get => (View)GetValue(CustomViewProperty);
            set => SetValue(CustomViewProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color WaveColor
        {
            get => (Color)GetValue(WaveColorProperty);
            set => SetValue(WaveColorProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            KeepContext(IsActive ? Content : CustomView);
        }

        void ShowCurrent()
        {
            base.Content = IsActive ? CustomView : Content;
            KeepContext(IsActive ? Content : CustomView);
        }

        // The view not shown keeps the shimmer's binding context, so its bindings stay live while hidden.
        void KeepContext(View hidden)
        {
            if (hidden != null && hidden != base.Content)
            {
                SetInheritedBindingContext(hidden, BindingContext);
            }
        }
    }
}
