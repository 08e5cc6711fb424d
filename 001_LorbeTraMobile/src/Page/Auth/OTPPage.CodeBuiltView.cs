/*
 * Builds the verification-code page in code. It registers label, entry and button styles and
 * colour converters in the page resources, then lays out a title, a phone-number description, four
 * single-digit numeric entries, a countdown/resend row and a Next button. Bindings refer to
 * binding-context properties by name.
 */
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms.PancakeView;
using LorbeTra.Mobile.CustomControl;
using Xamarin.CommunityToolkit.Effects;
namespace LorbeTra.Mobile.Page.Auth
{
    public partial class OTPPage: Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// These are fields rather than locals so that other members of the class can reach the
        /// digit boxes.
        /// </summary>
        OTPCustomEntry entry, entry1, entry2, entry3;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();

            var pageTitle = new Style(typeof(Label));
            pageTitle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            pageTitle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" });
            pageTitle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            pageTitle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            pageTitle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("PageTitle", pageTitle);

            var secondaryText = new Style(typeof(Label));
            secondaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            secondaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" });
            secondaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            secondaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            secondaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("SecondaryText", secondaryText);

            var otpEntry = new Style(typeof(Entry));
            otpEntry.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 13d });
            otpEntry.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "RegularPoppins" });
            otpEntry.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = StaticResource("PrimaryTextColor") });
            otpEntry.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            otpEntry.Setters.Add(new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            otpEntry.Setters.Add(new Setter { Property = InputView.MaxLengthProperty, Value = 1 });
            otpEntry.Setters.Add(new Setter { Property = InputView.KeyboardProperty, Value = Keyboard.Numeric });
            otpEntry.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = StaticResource("TertiaryBackgroundColor") });
            Resources.Add("OTPEntry", otpEntry);

            var primaryButton = new Style(typeof(Button))
            {
                BasedOn = (Style)StaticResource("ColorButton")
            };
            primaryButton.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            primaryButton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 18 });
            primaryButton.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "RegularPoppins" });
            primaryButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 16d });
            Resources.Add("PrimaryButton", primaryButton);

            var ownerBoolToObjectConverter = new BoolToObjectConverter
            {
                FalseObject = StaticResource("PrimaryButtonColor"),
                TrueObject = StaticResource("OwnerPrimaryBackgroundColor")
            };
            Resources.Add("OwnerBoolToObjectConverter", ownerBoolToObjectConverter);
            var invertedBoolConverter = new InvertedBoolConverter();
            Resources.Add("InvertedBoolConverter", invertedBoolConverter);
            Resources.Add("IsNullOrEmptyConverter", new IsNullOrEmptyConverter());

            BackgroundColor = (Color)StaticResource("PrimaryBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var backImage = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 10)
            };
            backImage.SetBinding(TouchEffect.CommandProperty, "BackCommand");

            var titleLabel = new Label
            {
                Style = (Style)StaticResource("PageTitle"),
                Text = Translate("VerificationCode")
            };

            var phoneSpan = new Span();
            phoneSpan.SetBinding(Span.TextProperty, "PhoneNumber");
            phoneSpan.SetBinding(Span.TextColorProperty, new Binding("IsOwner", converter: ownerBoolToObjectConverter));
            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = Translate("VerificationCodeDesc") });
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(phoneSpan);
            var descriptionLabel = new Label
            {
                Style = (Style)StaticResource("SecondaryText"),
                FormattedText = formattedText
            };

            var notYourNumberLabel = new Label
            {
                Text = Translate("NotYourNumber"),
                Style = (Style)StaticResource("SecondaryText"),
                FontSize = 11,
                TextDecorations = TextDecorations.Underline,
                HorizontalTextAlignment = TextAlignment.End
            };
            notYourNumberLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOwner", converter: invertedBoolConverter));
            notYourNumberLabel.SetBinding(Label.TextColorProperty, new Binding("IsOwner", converter: ownerBoolToObjectConverter));
            notYourNumberLabel.SetBinding(TouchEffect.CommandProperty, "BackCommand");

            entry = new OTPCustomEntry { ClassId = "entry", StyleId = nameof(entry), Style = (Style)StaticResource("OTPEntry") };
            entry.SetBinding(Entry.TextProperty, "FirstDigit");
            entry.OnBackspace += entry_OnBackspace;
            entry.TextChanged += entry_TextChanged;
            entry.Effects.Add(new RemoveBorderEffect());

            entry1 = new OTPCustomEntry { ClassId = "entry1", StyleId = nameof(entry1), Style = (Style)StaticResource("OTPEntry") };
            entry1.SetBinding(Entry.TextProperty, "SecondDigit");
            entry1.OnBackspace += entry1_OnBackspace;
            entry1.TextChanged += entry_TextChanged;
            entry1.Effects.Add(new RemoveBorderEffect());

            entry2 = new OTPCustomEntry { ClassId = "entry2", StyleId = nameof(entry2), Style = (Style)StaticResource("OTPEntry") };
            entry2.SetBinding(Entry.TextProperty, "ThirdDigit");
            entry2.OnBackspace += entry2_OnBackspace;
            Grid.SetColumn(entry2, 2);
            entry2.TextChanged += entry_TextChanged;
            entry2.Effects.Add(new RemoveBorderEffect());

            entry3 = new OTPCustomEntry { ClassId = "entry3", StyleId = nameof(entry3), Style = (Style)StaticResource("OTPEntry") };
            entry3.SetBinding(Entry.TextProperty, "FourthDigit");
            entry3.OnBackspace += entry3_OnBackspace;
            Grid.SetColumn(entry3, 3);
            entry3.TextChanged += entry_TextChanged;
            entry3.Effects.Add(new RemoveBorderEffect());

            var digitsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 60 }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 10,
                Padding = new Thickness(0, 5)
            };
            digitsGrid.Children.Add(CreateDigitFrame(entry, 0));
            digitsGrid.Children.Add(CreateDigitFrame(entry1, 1));
            digitsGrid.Children.Add(CreateDigitFrame(entry2, 2));
            digitsGrid.Children.Add(CreateDigitFrame(entry3, 3));

            var countdownLabel = new Label
            {
                Style = (Style)StaticResource("SecondaryText"),
                WidthRequest = 60
            };
            countdownLabel.SetBinding(VisualElement.IsVisibleProperty, "ContCountdown");
            countdownLabel.SetBinding(Label.TextProperty, "CountDown");

            var resendLabel = new Label
            {
                Style = (Style)StaticResource("SecondaryText"),
                Text = Translate("ResendCode")
            };
            resendLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ContCountdown", converter: invertedBoolConverter));
            resendLabel.SetBinding(Label.TextColorProperty, new Binding("IsOwner", converter: ownerBoolToObjectConverter));
            resendLabel.SetBinding(TouchEffect.CommandProperty, "ResendOTPCommand");
            resendLabel.SetValue(TouchEffect.AnimationDurationProperty, 250);
            resendLabel.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            resendLabel.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            resendLabel.SetValue(TouchEffect.PressedOpacityProperty, 0.6);

            var resendLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            resendLayout.Children.Add(countdownLabel);
            resendLayout.Children.Add(resendLabel);

            var nextButton = new Button
            {
                Style = (Style)StaticResource("PrimaryButton"),
                Text = Translate("Next")
            };
            nextButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsOwner", converter: ownerBoolToObjectConverter));
            nextButton.SetBinding(VisualElement.IsEnabledProperty, "ValidToSubmit");
            nextButton.SetBinding(TouchEffect.CommandProperty, "NextCommand");

            var formLayout = new StackLayout
            {
                Padding = new Thickness(35, 0, 35, 40),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            formLayout.Children.Add(titleLabel);
            formLayout.Children.Add(descriptionLabel);
            formLayout.Children.Add(notYourNumberLabel);
            formLayout.Children.Add(digitsGrid);
            formLayout.Children.Add(resendLayout);
            formLayout.Children.Add(nextButton);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(backImage);
            rootLayout.Children.Add(formLayout);

            Content = rootLayout;
        }

        private Frame CreateDigitFrame(View content, int column)
        {
            var frame = new Frame
            {
                Padding = 5,
                CornerRadius = 5,
                HasShadow = false,
                BackgroundColor = (Color)StaticResource("TertiaryBackgroundColor"),
                Content = content
            };
            Grid.SetColumn(frame, column);
            return frame;
        }

        private object StaticResource(string key)
        {
            // Keys registered on the page take precedence, and any other key falls back to the
            // application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
