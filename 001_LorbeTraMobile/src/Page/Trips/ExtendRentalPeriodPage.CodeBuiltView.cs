/*
 * Builds the extend-rental page entirely in code, binding each control by property name to the
 * binding context's model, with data triggers that hide, dim or disable controls while the
 * rental-period state is loading or pocket money is short.
 */
using System;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class ExtendRentalPeriodPage : ContentPage
    {
        public ExtendRentalPeriodPage(ExtendRentalPeriodPageModel _viewMode, RentalCalendar rentalCalendar)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(ExtendRentalPeriodPageModel.BackCommand));

            var loadingIndicator = new ActivityIndicator { IsRunning = true, IsVisible = false };
            loadingIndicator.Triggers.Add(CreateTrigger(typeof(ActivityIndicator), nameof(ExtendRentalPeriodPageModel.RentalPeriodState), State.Loading, VisualElement.IsVisibleProperty, true));

            var periodList = new CollectionView { SelectionMode = SelectionMode.Single, ItemTemplate = CreatePeriodTemplate() };
            periodList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ExtendRentalPeriodPageModel.Periods));
            periodList.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, nameof(ExtendRentalPeriodPageModel.SelectPeriodCommand));
            periodList.SetBinding(SelectableItemsView.SelectionChangedCommandParameterProperty, new Binding(nameof(CollectionView.SelectedItem), source: periodList));
            periodList.Triggers.Add(CreateTrigger(typeof(CollectionView), nameof(ExtendRentalPeriodPageModel.RentalPeriodState), State.Loading, VisualElement.IsVisibleProperty, false));

            var gatewayCheck = new Label { Text = "\u2713", HorizontalOptions = LayoutOptions.EndAndExpand };
            gatewayCheck.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendRentalPeriodPageModel.IsPaymentGatewaySelected));
            var gatewayOption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = "Payment gateway" }, gatewayCheck }
            };
            var gatewayTap = new TapGestureRecognizer();
            gatewayTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ExtendRentalPeriodPageModel.SelectPaymentCommand));
            gatewayTap.CommandParameter = "paymentgateway";
            gatewayOption.GestureRecognizers.Add(gatewayTap);

            var creditLabel = new Label();
            creditLabel.SetBinding(Label.TextProperty, nameof(ExtendRentalPeriodPageModel.AvailableCredit), stringFormat: "{0:N2}");
            var pocketCheck = new Label { Text = "\u2713", HorizontalOptions = LayoutOptions.EndAndExpand };
            pocketCheck.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendRentalPeriodPageModel.IsLorbetraPocketSelected));
            var pocketOption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = "Pocket" }, creditLabel, pocketCheck }
            };
            var pocketTap = new TapGestureRecognizer();
            pocketTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ExtendRentalPeriodPageModel.SelectPaymentCommand));
            pocketTap.CommandParameter = "LorbeTraPocket";
            pocketOption.GestureRecognizers.Add(pocketTap);
            pocketOption.Triggers.Add(CreateTrigger(typeof(StackLayout), nameof(ExtendRentalPeriodPageModel.IsPocketMoneyNotEnough), true, VisualElement.OpacityProperty, 0.5));

            var notEnoughLabel = new Label { Text = "Not enough pocket money" };
            notEnoughLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendRentalPeriodPageModel.IsPocketMoneyNotEnough));

            var topupButton = new Button { Text = "Top up" };
            topupButton.SetBinding(Button.CommandProperty, nameof(ExtendRentalPeriodPageModel.GoTopupPageCommand));
            topupButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ExtendRentalPeriodPageModel.IsPocketMoneyNotEnough));

            var maxExtendLabel = new Label();
            maxExtendLabel.SetBinding(Label.TextProperty, nameof(ExtendRentalPeriodPageModel.MaxExtendTimeToMessage));
            maxExtendLabel.Triggers.Add(CreateTrigger(typeof(Label), nameof(ExtendRentalPeriodPageModel.RentalPeriodState), State.Loading, VisualElement.IsVisibleProperty, false));

            var confirmButton = new Button { Text = "Confirm" };
            confirmButton.SetBinding(Button.CommandProperty, nameof(ExtendRentalPeriodPageModel.ConfirmExtendCommand));
            confirmButton.Triggers.Add(CreateTrigger(typeof(Button), nameof(ExtendRentalPeriodPageModel.RentalPeriodState), State.Loading, VisualElement.IsEnabledProperty, false));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 16,
                    Spacing = 12,
                    Children =
                    {
                        backButton,
                        loadingIndicator,
                        periodList,
                        gatewayOption,
                        pocketOption,
                        notEnoughLabel,
                        topupButton,
                        maxExtendLabel,
                        confirmButton
                    }
                }
            };
        }

        private static DataTrigger CreateTrigger(Type targetType, string path, object value, BindableProperty property, object propertyValue)
        {
            // The setter applies only while the bound value equals Value; otherwise the property
            // reverts, e.g. the period list reappears once the state leaves Loading.
            var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
            trigger.Setters.Add(new Setter { Property = property, Value = propertyValue });
            return trigger;
        }
    }
}
