/*
 * Builds the rental request list page in code and binds every control by property name to a page
 * model supplied as the binding context. A pull gesture runs LoadRequestsCommand, and selecting a
 * booking writes SelectedBooking and runs SelectRequestCommand. The loading indicator shares the
 * list's grid row and, added last, is drawn over it.
 */
using System;
using System.Globalization;
using System.Linq;
using Syncfusion.SfPullToRefresh.XForms;
using LorbeTra.Mobile.Enum;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Rental
{
    /// <summary>
    /// Represents the page on which renter can view the list of rental requests
    /// </summary>
    public partial class RentalRequestListPage : ContentPage
    {
        /// <summary>
        /// Wraps requestLV; IsRefreshing is two-way so the model can stop the spinner.
        /// </summary>
        private SfPullToRefresh pullToRefresh;
        private CollectionView requestLV;

        //Constructor to initializes a new instance of this class
        public RentalRequestListPage()
        {
            //Method to initialize this component
            this.InitializeComponent();
        }

        //Builds the layout of the page and binds it to the page model
        private void InitializeComponent()
        {
            var backButton = new Button
            {
                Text = "Back",
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            requestLV = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemTemplate = new DataTemplate(() =>
                {
                    var itemLabel = new Label();
                    itemLabel.SetBinding(Label.TextProperty, ".");
                    return itemLabel;
                })
            };
            requestLV.SetBinding(ItemsView.ItemsSourceProperty, "Bookings");
            requestLV.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedBooking", BindingMode.TwoWay);
            requestLV.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, "SelectRequestCommand");

            pullToRefresh = new SfPullToRefresh
            {
                PullableContent = requestLV
            };
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, "IsRefreshing", BindingMode.TwoWay);
            pullToRefresh.SetBinding(SfPullToRefresh.RefreshCommandProperty, "LoadRequestsCommand");

            var loadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "RentalRequestState", converter: new LoadingStateConverter());
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "RentalRequestState", converter: new LoadingStateConverter());

            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            layout.Children.Add(backButton, 0, 0);
            layout.Children.Add(pullToRefresh, 0, 1);
            layout.Children.Add(loadingIndicator, 0, 1);

            Content = layout;
        }

        //Tells whether the requests are being loaded
        private class LoadingStateConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Only a State equal to Loading gives true; null or other values hide the
                // indicator.
                return value is State state && state == State.Loading;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Both bindings are one-way, so the model's state is never written back.
                return Binding.DoNothing;
            }
        }
    }
}
