/*
 * Builds the rental page in code: a header with back and refresh buttons, then three tabs listing
 * ongoing, upcoming and completed rentals. Each binding is set by property name against the page
 * model, so each tab's list and spinner follow that tab's own loading state, while a page-wide
 * spinner follows the common state.
 */
using System;
using Syncfusion.XForms.TabView;
using LorbeTra.Mobile.Enum;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.Rental;

namespace LorbeTra.Mobile.Page.Rental
{
	public partial class AllRentalPage : ContentPage
	{
        private SfTabView JobTab;
        private CollectionView onGoingLV;
        private CollectionView UpcomingLV;
        private CollectionView CompletedLV;

        void InitializeComponent()
        {
            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(AllRentalPageModel.BackCommand));

            var refreshButton = new Button { Text = "Refresh" };
            refreshButton.SetBinding(Button.CommandProperty, nameof(AllRentalPageModel.RefreshAllCommand));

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
            header.Children.Add(refreshButton, 2, 0);

            var commonIndicator = CreateLoadingIndicator(nameof(AllRentalPageModel.CommonRentalState));

            onGoingLV = CreateRentalList(
                nameof(AllRentalPageModel.OnGoingRentals),
                nameof(AllRentalPageModel.SelectOngoingRentalCommand),
                nameof(AllRentalPageModel.SelectedOngoingRentals),
                nameof(AllRentalPageModel.OnGoingRentalState));

            UpcomingLV = CreateRentalList(
                nameof(AllRentalPageModel.UpcomingRentals),
                nameof(AllRentalPageModel.SelectUpcomingRentalCommand),
                nameof(AllRentalPageModel.SelectedUpcomingRentals),
                nameof(AllRentalPageModel.UpcomingRentalState));

            CompletedLV = CreateRentalList(
                nameof(AllRentalPageModel.CompletedRentals),
                nameof(AllRentalPageModel.SelectCompleteRentalCommand),
                nameof(AllRentalPageModel.SelectedCompletedRentals),
                nameof(AllRentalPageModel.CompletedRentalState));

            onGoingLV.ItemTemplate = CreateRentalItemTemplate();
            UpcomingLV.ItemTemplate = CreateRentalItemTemplate();
            CompletedLV.ItemTemplate = CreateRentalItemTemplate();

            JobTab = new SfTabView
            {
                Items =
                {
                    CreateTab("Ongoing", onGoingLV, nameof(AllRentalPageModel.OnGoingRentalState)),
                    CreateTab("Upcoming", UpcomingLV, nameof(AllRentalPageModel.UpcomingRentalState)),
                    CreateTab("Completed", CompletedLV, nameof(AllRentalPageModel.CompletedRentalState))
                }
            };
            JobTab.SelectionChanged += JobTab_SelectionChanged;

            var body = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            body.Children.Add(JobTab);
            body.Children.Add(commonIndicator);

            Content = new StackLayout
            {
                Children = { header, body }
            };
        }

        static CollectionView CreateRentalList(string itemsPath, string commandPath, string selectedPath, string statePath)
        {
            var list = new CollectionView { SelectionMode = SelectionMode.Single };
            list.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
            list.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, commandPath);
            // Selection is two-way, so the page model can also set or clear the highlighted item.
            list.SetBinding(SelectableItemsView.SelectedItemProperty, selectedPath, BindingMode.TwoWay);

            // While the bound state equals Loading the list is hidden; for any other value the
            // setter no longer applies and the list's default visibility returns.
            var hideWhileLoading = new DataTrigger(typeof(CollectionView))
            {
                Binding = new Binding(statePath),
                Value = State.Loading
            };
            hideWhileLoading.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            list.Triggers.Add(hideWhileLoading);

            return list;
        }

        static SfTabItem CreateTab(string title, CollectionView list, string statePath)
        {
            var content = new Grid();
            content.Children.Add(list);
            // Added after the list in the same cell, so the spinner is drawn on top of it.
            content.Children.Add(CreateLoadingIndicator(statePath));

            return new SfTabItem
            {
                Title = title,
                Content = content
            };
        }

        static ActivityIndicator CreateLoadingIndicator(string statePath)
        {
            // Starts hidden and stopped; only the Loading trigger below turns it visible and
            // running.
            var indicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var showWhileLoading = new DataTrigger(typeof(ActivityIndicator))
            {
                Binding = new Binding(statePath),
                Value = State.Loading
            };
            showWhileLoading.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            showWhileLoading.Setters.Add(new Setter { Property = ActivityIndicator.IsRunningProperty, Value = true });
            indicator.Triggers.Add(showWhileLoading);

            return indicator;
        }
	}
}
