// Stand-in for Syncfusion.XForms.TabView.SfTabView: a row of header buttons (the tab titles) above the tabs, of which only the selected one is visible.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTabView)bindable).OnSelectedIndexChanged((int)newValue));

        /// <summary>
        /// Never read here, so no selection indicator is drawn, unlike Syncfusion's tab view, which
        /// draws one at the selected header.
        /// </summary>
        public static readonly BindableProperty SelectionIndicatorSettingsProperty =
            BindableProperty.Create(nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfTabView), null);

        public static readonly BindableProperty TabHeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(TabHeaderBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTabView)bindable)._headers.BackgroundColor = (Color)newValue);

        /// <summary>
        /// Stored only: this stub lays out every header in one row, while Syncfusion's tab view
        /// shows this many headers at a time.
        /// </summary>
        public static readonly BindableProperty VisibleHeaderCountProperty =
            BindableProperty.Create(nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), 0);

        readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };

        // Every tab stays in the tree (so its bindings stay live); only the selected one is visible.
        readonly Grid _tabs = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

        public SfTabView()
        {
            Items = new ObservableCollection<SfTabItem>();
            Items.CollectionChanged += (sender, e) => Rebuild();
            Content = new StackLayout { Children = { _headers, _tabs } };
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public ObservableCollection<SfTabItem> Items { get; }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public SelectionIndicatorSettings SelectionIndicatorSettings
        {
            get => (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty);
            set => SetValue(SelectionIndicatorSettingsProperty, value);
        }

        public Color TabHeaderBackgroundColor
        {
            get => (Color)GetValue(TabHeaderBackgroundColorProperty);
            set => SetValue(TabHeaderBackgroundColorProperty, value);
        }

        public int VisibleHeaderCount
        {
            get => (int)GetValue(VisibleHeaderCountProperty);
            set => SetValue(VisibleHeaderCountProperty, value);
        }

        void Rebuild()
        {
            _headers.Children.Clear();
            _tabs.Children.Clear();
            foreach (var item in Items)
            {
                _headers.Children.Add(CreateHeader(item));
                _tabs.Children.Add(item);
            }
            ShowSelected();
        }

        // Tapping a header selects its tab, as the user's tap on a tab title does.
        Button CreateHeader(SfTabItem item)
        {
            var header = new Button
            {
                Command = new Command(() => SelectedIndex = Items.IndexOf(item))
            };
            // Only the title, font family and font attributes reach the header; the item's title
            // font size and colours go unused here.
            header.SetBinding(Button.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
            header.SetBinding(Button.FontFamilyProperty, new Binding(nameof(SfTabItem.TitleFontFamily), source: item));
            header.SetBinding(Button.FontAttributesProperty, new Binding(nameof(SfTabItem.FontAttributes), source: item));
            return header;
        }

        void ShowSelected()
        {
            for (var index = 0; index < Items.Count; index++)
            {
                Items[index].IsVisible = index == SelectedIndex;
            }
        }

        void OnSelectedIndexChanged(int index)
        {
            ShowSelected();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(index));
        }
    }
}
