/*
 * Builds the car search screen in code: a header row holding a back button, a search entry and a
 * filter button, above a pull-to-refresh area that wraps a single-selection car list. Every
 * control is bound by property name only, so the bindings resolve at runtime against whatever
 * BindingContext the page inherits, and that object must expose the named SearchCarPageModel
 * members. BuildLayout also fills the entryInput, SavedCarsLV and pullToRefresh fields, which stay
 * null until it has run.
 */
using System;
using Syncfusion.SfPullToRefresh.XForms;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    public partial class SearchCarPage : ContentPage
    {
        private void BuildLayout()
        {
            var backButton = new ImageButton();
            // nameof yields only the member name, so a renamed page model property updates this
            // binding path at compile time.
            backButton.SetBinding(ImageButton.CommandProperty, nameof(SearchCarPageModel.BackCommand));

            entryInput = new Entry();
            // TwoWay lets typing update SearchText and lets the model's own changes to SearchText
            // appear in the entry.
            entryInput.SetBinding(Entry.TextProperty, nameof(SearchCarPageModel.SearchText), BindingMode.TwoWay);
            entryInput.SetBinding(Entry.ReturnCommandProperty, nameof(SearchCarPageModel.SearchCarFromTextCommand));

            var filterButton = new ImageButton();
            filterButton.SetBinding(ImageButton.CommandProperty, nameof(SearchCarPageModel.GoFilterPageCommand));
            // The current FilterState travels as the parameter of GoFilterPageCommand.
            filterButton.SetBinding(ImageButton.CommandParameterProperty, nameof(SearchCarPageModel.FilterState));

            // The two Auto columns size to the buttons, and the Star column gives the entry all
            // remaining width.
            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            header.Children.Add(backButton, 0, 0);
            header.Children.Add(entryInput, 1, 0);
            header.Children.Add(filterButton, 2, 0);

            SavedCarsLV = new CollectionView { SelectionMode = SelectionMode.Single };
            SavedCarsLV.SetBinding(ItemsView.ItemsSourceProperty, nameof(SearchCarPageModel.FilteredCars));
            SavedCarsLV.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, nameof(SearchCarPageModel.SelectCarCommand));
            // TwoWay lets the model both read and set SelectedCar.
            SavedCarsLV.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(SearchCarPageModel.SelectedCar), BindingMode.TwoWay);

            pullToRefresh = new SfPullToRefresh { PullableContent = SavedCarsLV };
            pullToRefresh.SetBinding(SfPullToRefresh.RefreshCommandProperty, nameof(SearchCarPageModel.GetFilteredCarsCommand));
            // TwoWay lets the model stop the refresh indicator by setting IsRefreshing back to
            // false.
            pullToRefresh.SetBinding(SfPullToRefresh.IsRefreshingProperty, nameof(SearchCarPageModel.IsRefreshing), BindingMode.TwoWay);

            // The Auto row fits the header, and the Star row gives the list the rest of the
            // height.
            var root = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            root.Children.Add(header, 0, 0);
            root.Children.Add(pullToRefresh, 0, 1);

            Content = root;
        }
    }
}
