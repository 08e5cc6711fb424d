// Stand-in for CarouselView.FormsPlugin.Abstractions.CarouselViewControl: one item view per ItemsSource entry, made from
// ItemTemplate as real children, and the Position of the item shown; setting Position raises PositionSelected.
using System;
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(((CarouselViewControl)bindable).items, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
                propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemTemplate(((CarouselViewControl)bindable).items, (DataTemplate)newValue));

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CarouselViewControl)bindable).PositionSelected?.Invoke(bindable, new PositionSelectedEventArgs()));

        /// <summary>
        /// All items sit side by side in one horizontal stack, so none are hidden or swiped to,
        /// unlike the plugin's carousel, which shows one item at a time.
        /// </summary>
        private readonly StackLayout items = new StackLayout { Orientation = StackOrientation.Horizontal };

        public CarouselViewControl()
        {
            Content = items;
        }

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }
}
