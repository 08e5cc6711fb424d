// Stand-in for the selection indicator settings and selection event arguments of Syncfusion.XForms.TabView that the app names.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public class SelectionIndicatorSettings : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SelectionIndicatorSettings), 0d);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(SelectionIndicatorPosition), typeof(SelectionIndicatorSettings), SelectionIndicatorPosition.Bottom);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public SelectionIndicatorPosition Position
        {
            get => (SelectionIndicatorPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }

    public enum SelectionIndicatorPosition
    {
        Bottom
    }

    // The index of the newly selected tab. The home page's handler takes this type, so it can be
    // attached to SfTabView.SelectionChanged, whose arguments derive from it.
    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int newIndex)
        {
            NewIndex = newIndex;
        }

        public int NewIndex { get; }
    }

    public class SelectionChangedEventArgs : TabSelectionChangedEventArgs
    {
        public SelectionChangedEventArgs(int newIndex)
            : base(newIndex)
        {
        }
    }
}
