// Stand-in for Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh: shows its PullableContent and holds the refresh state and command.
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty PullableContentProperty =
            BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPullToRefresh)bindable).Content = (View)newValue);

        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(SfPullToRefresh), null);

        public static readonly BindableProperty ProgressBackgroundColorProperty =
            BindableProperty.Create(nameof(ProgressBackgroundColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);

        public static readonly BindableProperty ProgressStrokeColorProperty =
            BindableProperty.Create(nameof(ProgressStrokeColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);

        public static readonly BindableProperty RefreshContentHeightProperty =
            BindableProperty.Create(nameof(RefreshContentHeight), typeof(double), typeof(SfPullToRefresh), 0d);

        public static readonly BindableProperty RefreshContentWidthProperty =
            BindableProperty.Create(nameof(RefreshContentWidth), typeof(double), typeof(SfPullToRefresh), 0d);

        public static readonly BindableProperty TransitionModeProperty =
            BindableProperty.Create(nameof(TransitionMode), typeof(TransitionType), typeof(SfPullToRefresh), TransitionType.SlideOnTop);

        public View PullableContent
        {
            get => (View)GetValue(PullableContentProperty);
            set => SetValue(PullableContentProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public Color ProgressBackgroundColor
        {
            get => (Color)GetValue(ProgressBackgroundColorProperty);
            set => SetValue(ProgressBackgroundColorProperty, value);
        }

        public Color ProgressStrokeColor
        {
            get => (Color)GetValue(ProgressStrokeColorProperty);
            set => SetValue(ProgressStrokeColorProperty, value);
        }

        public double RefreshContentHeight
        {
            get => (double)GetValue(RefreshContentHeightProperty);
            set => SetValue(RefreshContentHeightProperty, value);
        }

        public double RefreshContentWidth
        {
            get => (double)GetValue(RefreshContentWidthProperty);
            set => SetValue(RefreshContentWidthProperty, value);
        }

        public TransitionType TransitionMode
        {
            get => (TransitionType)GetValue(TransitionModeProperty);
            set => SetValue(TransitionModeProperty, value);
        }
    }

    public enum TransitionType
    {
        SlideOnTop
    }
}
