// Stand-in for Syncfusion.ListView.XForms.SfListView: builds one view per item of ItemsSource from ItemTemplate and reports picks.
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(((SfListView)bindable)._items, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).ApplyTemplate((DataTemplate)newValue));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).OnSelectedItemChanged(newValue));

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));

        // The item views live in this layout, so they are ordinary children of the element tree.
        readonly StackLayout _items = new StackLayout();

        public SfListView()
        {
            Content = _items;
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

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

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        void ApplyTemplate(DataTemplate template)
        {
            // A selector picks the template per item; a plain template serves every item.
            if (template is DataTemplateSelector selector)
            {
                BindableLayout.SetItemTemplate(_items, null);
                BindableLayout.SetItemTemplateSelector(_items, selector);
            }
            else
            {
                BindableLayout.SetItemTemplateSelector(_items, null);
                BindableLayout.SetItemTemplate(_items, template);
            }
        }

        // A pick (the user's tap) sets SelectedItem; the two-way binding has already updated the
        // source when this runs, so the tap event and the command see the new selection.
        void OnSelectedItemChanged(object item)
        {
            if (item == null || SelectionMode == SelectionMode.None)
            {
                return;
            }

            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));

            var command = SelectionChangedCommand;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }
    }
}
