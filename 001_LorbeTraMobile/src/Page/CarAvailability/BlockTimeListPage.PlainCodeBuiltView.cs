/*
 * Builds the blocked-time page in code; the TimeState value decides whether the list, the empty
 * label or the spinner shows, all stacked in one grid cell.
 */
using Syncfusion.ListView.XForms;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class BlockTimeListPage : ContentPage
    {
        private SfListView VoucherLV;

        public BlockTimeListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings are given by name only, so they resolve against whatever BindingContext the
        /// page is given later.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button
            {
                Text = "Back",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            backButton.SetBinding(Button.CommandProperty, nameof(BlockTimeListPageModel.BackCommand));

            var titleLabel = new Label
            {
                Text = "Blocked Time",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var header = new Grid { Padding = new Thickness(10) };
            header.Children.Add(backButton);
            header.Children.Add(titleLabel);

            var loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var loadingTrigger = new DataTrigger(typeof(ActivityIndicator))
            {
                Binding = new Binding(nameof(BlockTimeListPageModel.TimeState)),
                Value = State.Loading
            };
            loadingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            loadingTrigger.Setters.Add(new Setter { Property = ActivityIndicator.IsRunningProperty, Value = true });
            loadingIndicator.Triggers.Add(loadingTrigger);

            var emptyLabel = new Label
            {
                Text = "No blocked time",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var emptyTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(nameof(BlockTimeListPageModel.TimeState)),
                Value = State.Empty
            };
            emptyTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            emptyLabel.Triggers.Add(emptyTrigger);

            VoucherLV = new SfListView
            {
                IsVisible = false,
                SelectionMode = SelectionMode.None,
                AutoFitMode = AutoFitMode.Height
            };
            VoucherLV.SetBinding(SfListView.ItemsSourceProperty, nameof(BlockTimeListPageModel.BlockDateTimes));
            var listTrigger = new DataTrigger(typeof(SfListView))
            {
                Binding = new Binding(nameof(BlockTimeListPageModel.TimeState)),
                Value = State.None
            };
            listTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            VoucherLV.Triggers.Add(listTrigger);

            var body = new Grid();
            body.Children.Add(VoucherLV);
            body.Children.Add(emptyLabel);
            body.Children.Add(loadingIndicator);

            var addButton = new Button
            {
                Text = "Add",
                Margin = new Thickness(10)
            };
            addButton.SetBinding(Button.CommandProperty, nameof(BlockTimeListPageModel.AddAvailabilityCommand));

            var root = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            root.Children.Add(header, 0, 0);
            root.Children.Add(body, 0, 1);
            root.Children.Add(addButton, 0, 2);

            Content = root;
        }
    }
}
