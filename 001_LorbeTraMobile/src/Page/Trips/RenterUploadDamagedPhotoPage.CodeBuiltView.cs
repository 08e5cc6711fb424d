/*
 * Builds the car-damage photo page in code: styles, converters, a back and skip header, a bound
 * damage list, and a proceed button.
 */
namespace LorbeTra.Mobile.Page.Trips {
    using Xamarin.CommunityToolkit.Converters;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

    public partial class RenterUploadDamagedPhotoPage : Xamarin.Forms.ContentPage {

        private StackLayout CarDamagesSL;

        /// <summary>
        /// Proceed stays disabled until IsUploadedPhoto is true, and the same flag drives its
        /// opacity.
        /// </summary>
        private void InitializeComponent() {
            var appResources = Application.Current.Resources;
            var resources = new ResourceDictionary();
            Resources = resources;

            var pageTitleStyle = new Style(typeof(Label));
            pageTitleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            pageTitleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" });
            pageTitleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["PrimaryTextColor"] });
            pageTitleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            pageTitleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("PageTitle", pageTitleStyle);

            var primaryButtonStyle = new Style(typeof(Button));
            primaryButtonStyle.BasedOn = (Style)appResources["ColorButton"];
            primaryButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = appResources["PrimaryButtonColor"] });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = appResources["PrimaryBackgroundColor"] });
            primaryButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 18 });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "RegularPoppins" });
            primaryButtonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 20d, 0d, 0d) });
            resources.Add("PrimaryButton", primaryButtonStyle);

            var secondaryTextStyle = new Style(typeof(Label));
            secondaryTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            secondaryTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" });
            secondaryTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["PrimaryTextColor"] });
            secondaryTextStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            secondaryTextStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("SecondaryText", secondaryTextStyle);

            var tertiaryTextStyle = new Style(typeof(Label));
            tertiaryTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            tertiaryTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "MediumPoppins" });
            tertiaryTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["ErrorTextColor"] });
            tertiaryTextStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            tertiaryTextStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("TertiaryText", tertiaryTextStyle);

            var uploadPictureFrameStyle = new Style(typeof(Xamarin.Forms.PancakeView.PancakeView));
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 185d });
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 10d, 0d, 0d) });
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, Value = new CornerRadius(10) });
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = appResources["TertiaryBackgroundColor"] });
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            uploadPictureFrameStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("UploadPictureFrame", uploadPictureFrameStyle);

            resources.Add("IsNullOrEmptyConverter", new IsNullOrEmptyConverter());

            var boolToObjectConverter = new BoolToObjectConverter {
                FalseObject = "0.7",
                TrueObject = "1"
            };
            resources.Add("BoolToObjectConverter", boolToObjectConverter);

            var multiConverter = new MultiConverter {
                new IsNullOrEmptyConverter(),
                new InvertedBoolConverter()
            };
            resources.Add("MultiConverter", multiConverter);

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = (Color)appResources["PrimaryBackgroundColor"];
            SetValue(iOSSpecific.Page.UseSafeAreaProperty, true);

            var contentView = new ContentView();
            var scrollView = new ScrollView {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            var mainLayout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid {
                Padding = new Thickness(15d, 10d)
            };

            var backImage = new Image {
                Source = ImageSource.FromFile("ic_black_back"),
                WidthRequest = 20d,
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            backImage.SetBinding(TouchEffect.CommandProperty, "BackCommand");
            backImage.SetValue(TouchEffect.AnimationDurationProperty, 250);
            backImage.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            backImage.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            backImage.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
            headerGrid.Children.Add(backImage);

            var skipLabel = new Label {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Skip" }).ProvideValue(null),
                Style = tertiaryTextStyle,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            skipLabel.SetBinding(TouchEffect.CommandProperty, "SkipCommand");
            skipLabel.SetValue(TouchEffect.AnimationDurationProperty, 250);
            skipLabel.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            skipLabel.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            skipLabel.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
            headerGrid.Children.Add(skipLabel);

            mainLayout.Children.Add(headerGrid);

            var contentLayout = new StackLayout {
                Padding = new Thickness(20d, 0d, 20d, 10d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var titleLabel = new Label {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "CarDamages" }).ProvideValue(null),
                Style = pageTitleStyle
            };
            contentLayout.Children.Add(titleLabel);

            var descriptionLabel = new Label {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "CarDamagesDesc" }).ProvideValue(null),
                Style = secondaryTextStyle
            };
            contentLayout.Children.Add(descriptionLabel);

            var carDamagesLayout = new StackLayout {
                StyleId = "CarDamagesSL"
            };
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("CarDamagesSL", carDamagesLayout);
            CarDamagesSL = carDamagesLayout;

            carDamagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "CarDamages");
            var carDamageTemplate = new DataTemplate();
            var templateLoader = new gj();
            templateLoader.parentValues = new object[] { carDamageTemplate, carDamagesLayout, contentLayout, mainLayout, scrollView, contentView, this };
            templateLoader.root = this;
            ((IDataTemplate)carDamageTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(carDamagesLayout, carDamageTemplate);
            contentLayout.Children.Add(carDamagesLayout);

            var proceedButton = new Button {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Proceed" }).ProvideValue(null)
            };
            proceedButton.SetBinding(VisualElement.OpacityProperty, new Binding("IsUploadedPhoto", converter: boolToObjectConverter));
            proceedButton.SetBinding(VisualElement.IsEnabledProperty, "IsUploadedPhoto");
            proceedButton.Style = primaryButtonStyle;
            proceedButton.SetBinding(TouchEffect.CommandProperty, "ProceedCommand");
            contentLayout.Children.Add(proceedButton);

            mainLayout.Children.Add(contentLayout);
            scrollView.Content = mainLayout;
            contentView.Content = scrollView;
            Content = contentView;
        }
    }
}
