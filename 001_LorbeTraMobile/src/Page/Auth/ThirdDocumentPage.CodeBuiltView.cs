/*
 * Builds the selfie-upload page entirely in code. It registers label, button and frame styles plus
 * two visibility converters in the page's resources, then lays out a header, three upload frames
 * and a submit button inside a scroll view. Every binding is a path on the page's BindingContext,
 * so the image paths and commands come from whatever object is assigned there. Each frame shows a
 * placeholder icon until its image path has a value.
 */
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class ThirdDocumentPage : ContentPage
    {
        /// <summary>
        /// Resources is assigned before any style is built, so FindStaticResource checks this
        /// dictionary first and then the application's.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            var pageTitleStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 20d },
                    new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" },
                    new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("PrimaryTextColor") },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };
            resources.Add("PageTitle", pageTitleStyle);

            var primaryButtonStyle = new Style(typeof(Button))
            {
                BasedOn = (Style)FindStaticResource("ColorButton"),
                Setters =
                {
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 18 },
                    new Setter { Property = Button.FontFamilyProperty, Value = "RegularPoppins" },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 20, 0, 0) }
                }
            };
            resources.Add("PrimaryButton", primaryButtonStyle);

            var secondaryTextStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = 12d },
                    new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) },
                    new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("PrimaryTextColor") },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                }
            };
            resources.Add("SecondaryText", secondaryTextStyle);

            var uploadPictureFrameStyle = new Style(typeof(PancakeView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 185d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("TertiaryBackgroundColor") },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };
            resources.Add("UploadPictureFrame", uploadPictureFrameStyle);

            var isNullOrEmptyConverter = new IsNullOrEmptyConverter();
            resources.Add("IsNullOrEmptyConverter", isNullOrEmptyConverter);

            var multiConverter = new MultiConverter
            {
                new IsNullOrEmptyConverter(),
                new InvertedBoolConverter()
            };
            resources.Add("MultiConverter", multiConverter);

            BackgroundColor = (Color)FindStaticResource("PrimaryBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var backIcon = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            backIcon.SetBinding(TouchEffect.CommandProperty, "BackCommand");

            var stepIcon = new Image
            {
                Source = "ic_details4",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var header = new Grid
            {
                Padding = new Thickness(20, 10),
                Children = { backIcon, stepIcon }
            };

            var submitButton = new Button
            {
                Style = primaryButtonStyle,
                Text = Translate("Submit")
            };
            submitButton.SetBinding(TouchEffect.CommandProperty, "NextPageCommand");

            var formLayout = new StackLayout
            {
                Padding = new Thickness(35, 10, 35, 40),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label { Style = pageTitleStyle, Text = Translate("UploadYourSelfie") },
                    new Label { Style = secondaryTextStyle, Text = Translate("SelfieIC") },
                    CreateUploadFrame(uploadPictureFrameStyle, isNullOrEmptyConverter, multiConverter,
                        "ic_selfie_ic", "UploadedSelfieWithIC", "UploadSelfieWithICCommand", "ClearSelfieWithICCommand"),
                    new Label { Style = secondaryTextStyle, Text = Translate("SelfieDL") },
                    CreateUploadFrame(uploadPictureFrameStyle, isNullOrEmptyConverter, multiConverter,
                        "ic_selfie_license", "UploadedSelfieWithLicense", "UploadSelfieWithLicenseCommand", "ClearSelfieWithLicenseCommand"),
                    new Label { Style = secondaryTextStyle, Text = Translate("ProfilePicture") },
                    CreateUploadFrame(uploadPictureFrameStyle, isNullOrEmptyConverter, multiConverter,
                        "ic_selfie", "UploadedSelfieOnly", "UploadSelfieOnlyCommand", "ClearSelfieOnlyCommand"),
                    submitButton
                }
            };

            var mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { header, formLayout }
            };

            Content = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = new ContentView { Content = mainLayout }
            };
        }

        private static PancakeView CreateUploadFrame(Style frameStyle, IValueConverter isNullOrEmptyConverter, IValueConverter multiConverter,
            string placeholderIcon, string imagePath, string uploadCommandPath, string clearCommandPath)
        {
            // The id comes from the bound path, so "UploadedSelfieOnly" gives "SelfieOnlyFrame".
            var frame = new PancakeView { Style = frameStyle, StyleId = imagePath.Replace("Uploaded", "") + "Frame" };

            var uploadTap = new TapGestureRecognizer();
            uploadTap.SetBinding(TapGestureRecognizer.CommandProperty, uploadCommandPath);
            frame.GestureRecognizers.Add(uploadTap);

            var placeholder = new Image
            {
                Source = placeholderIcon,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 70,
                WidthRequest = 80
            };
            // The placeholder is visible only while the image path is null or empty.
            placeholder.SetBinding(VisualElement.IsVisibleProperty, new Binding(imagePath, converter: isNullOrEmptyConverter));

            var uploadedImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true
            };
            uploadedImage.SetBinding(CachedImage.SourceProperty, imagePath);

            var clearIcon = new Image
            {
                Source = "ic_round_cross",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10),
                HeightRequest = 35,
                WidthRequest = 35
            };
            // The converters run in order: IsNullOrEmpty, then inverted. The clear icon therefore
            // shows only once an image path exists.
            clearIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(imagePath, converter: multiConverter));

            var clearTap = new TapGestureRecognizer();
            clearTap.SetBinding(TapGestureRecognizer.CommandProperty, clearCommandPath);
            clearIcon.GestureRecognizers.Add(clearTap);

            // All three children share one grid cell, so later children draw over earlier ones and
            // the clear icon sits on top of the image.
            frame.Content = new Grid
            {
                Children = { placeholder, uploadedImage, clearIcon }
            };

            return frame;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private object FindStaticResource(string key)
        {
            // Returns null when neither dictionary has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
