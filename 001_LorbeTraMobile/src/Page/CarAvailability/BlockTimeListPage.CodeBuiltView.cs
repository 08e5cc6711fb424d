/*
 * Builds the block-date page in code. It registers styles and converters, then adds a header with
 * a back button, a shimmer-wrapped list bound to BlockDateTimes, an empty-state panel and an
 * update button. The bound TimeState shows the shimmer or the empty panel through an enum-to-bool
 * converter.
 */
using System;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Shimmer;
using LorbeTra.Mobile.Templates;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockTimeListPage : ContentPage
    {
        /// <summary>
        /// Set in InitializeComponent and registered in the page's name scope under the same name.
        /// </summary>
        private SfListView VoucherLV;

        public BlockTimeListPage()
        {
            InitializeComponent ();
        }

        private static object StaticResource(string key)
        {
            // Reads application-wide resources, not the page's own dictionary.
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static void ApplyTouchEffect(BindableObject target, string commandPath)
        {
            // The command path is resolved against the target's binding context.
            target.SetBinding(TouchEffect.CommandProperty, new Binding(commandPath));
            target.SetValue(TouchEffect.AnimationDurationProperty, 250);
            target.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            target.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            target.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
        }

        /// <summary>
        /// The styles built here are assigned to views by object reference, not by key lookup.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var pageTitle = new Style(typeof(Label));
            pageTitle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            pageTitle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" });
            pageTitle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            pageTitle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            pageTitle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("PageTitle", pageTitle);

            var secondaryText = new Style(typeof(Label));
            secondaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            secondaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" });
            secondaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            secondaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            secondaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("SecondaryText", secondaryText);

            var timeText = new Style(typeof(Label));
            timeText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            timeText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "MediumPoppins" });
            timeText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            timeText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            timeText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("TimeText", timeText);

            var primaryButton = new Style(typeof(Button));
            primaryButton.BasedOn = (Style)StaticResource("ColorButton");
            primaryButton.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = StaticResource("OwnerPrimaryBackgroundColor") });
            primaryButton.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            primaryButton.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            primaryButton.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 20, 0, 0) });
            primaryButton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 18 });
            primaryButton.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "RegularPoppins" });
            resources.Add("PrimaryButton", primaryButton);

            var emptyConverter = new EnumToBoolConverter();
            resources.Add("IsNotNullOrEmptyConverter", new IsNotNullOrEmptyConverter());
            resources.Add("IsNullOrEmptyConverter", new IsNullOrEmptyConverter());
            resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
            resources.Add("EmptyConverter", emptyConverter);
            Resources = resources;

            BackgroundColor = (Color)StaticResource("PrimaryBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var root = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 10)
            };

            var header = new Grid();
            header.Children.Add(new Label
            {
                Text = Translate("BlockDate"),
                Style = pageTitle
            });
            var backImage = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            ApplyTouchEffect(backImage, "BackCommand");
            header.Children.Add(backImage);
            root.Children.Add(header);

            var body = new Grid();

            var shimmer = new SfShimmer
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Color = (Color)StaticResource("WaveColor"),
                WaveColor = (Color)StaticResource("PrimaryBackgroundColor")
            };
            shimmer.SetBinding(SfShimmer.IsActiveProperty, new Binding("TimeState", converter: emptyConverter, converterParameter: LorbeTra.Mobile.Enum.State.Loading));

            VoucherLV = new SfListView
            {
                StyleId = "VoucherLV",
                IsScrollBarVisible = false,
                AutoFitMode = AutoFitMode.Height,
                BackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                ItemSpacing = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            VoucherLV.SetValue(Layout.PaddingProperty, new Thickness(10));
            VoucherLV.SetBinding(SfListView.ItemsSourceProperty, new Binding("BlockDateTimes"));
            VoucherLV.ItemTemplate = new DataTemplate(LoadBlockTimeTemplate);

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("VoucherLV", VoucherLV);

            shimmer.Content = VoucherLV;
            body.Children.Add(shimmer);

            var emptyLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("TimeState", converter: emptyConverter, converterParameter: LorbeTra.Mobile.Enum.State.Empty));
            var emptyState = new EmptyState
            {
                Description = Translate("EmptyData")
            };
            emptyState.SetBinding(VisualElement.IsVisibleProperty, new Binding("TimeState", converter: emptyConverter, converterParameter: LorbeTra.Mobile.Enum.State.Empty));
            emptyState.SetValue(EmptyState.ImageSourceProperty, ImageSource.FromFile("ic_empty_car"));
            emptyLayout.Children.Add(emptyState);
            body.Children.Add(emptyLayout);
            root.Children.Add(body);

            var updateButton = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(10),
                Margin = new Thickness(0, 0, 0, 10),
                CornerRadius = new CornerRadius(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)StaticResource("OwnerSecondaryBackgroundColor"),
                Style = (Style)StaticResource("ShadowCake")
            };
            Grid.SetRow(updateButton, 1);
            ApplyTouchEffect(updateButton, "AddAvailabilityCommand");

            var updateGrid = new Grid
            {
                BackgroundColor = (Color)StaticResource("OwnerSecondaryBackgroundColor"),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 0
            };
            updateGrid.Children.Add(new Image
            {
                Source = "ic_round_edit",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            var updateLabel = new Label
            {
                Text = Translate("UpdateBlockDays"),
                Style = secondaryText
            };
            Grid.SetColumn(updateLabel, 1);
            updateGrid.Children.Add(updateLabel);
            updateButton.Content = updateGrid;
            root.Children.Add(updateButton);

            Content = root;
        }
    }
}
