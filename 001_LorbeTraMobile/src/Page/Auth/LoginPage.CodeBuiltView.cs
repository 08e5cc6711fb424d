/*
 * Builds the login screen in code: it fills the page's resource dictionary with styles, then lays
 * out a back icon, a title, a country-code picker, the phone and password entries with error
 * labels, a forgot-password link and a Next button. Each control binds by path to the page's
 * binding context. Styles are added before any view reads them by key.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Resource;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms.PancakeView;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Null until InitializeComponent runs.
        /// </summary>
        Entry PhoneNumberField, PasswordField;

        /// <summary>
        /// Style colors come from FindResource, so page or application resources must hold those
        /// keys first, or building the page throws.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();

            Resources.Add("EntryTitle", CreateLabelStyle(12d, "SemiBoldPoppins", "PrimaryTextColor", TextAlignment.Start));
            Resources.Add("PageTitle", CreateLabelStyle(20d, "SemiBoldPoppins", "PrimaryButtonColor", TextAlignment.Start));

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 14d });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "MediumPoppins" });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = FindResource("SecondaryTextColor") });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = FindResource("SecondaryEntryBorderColor") });
            entryStyle.Setters.Add(new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            entryStyle.Setters.Add(new Setter { Property = Entry.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            entryStyle.Setters.Add(new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Next });
            Resources.Add("Entry", entryStyle);

            Resources.Add("CountryCode", CreateLabelStyle(14d, "MediumPoppins", "SecondaryTextColor", TextAlignment.Start));
            Resources.Add("SecondaryText", CreateLabelStyle(12d, "RegularPoppins", "PrimaryButtonColor", TextAlignment.End));
            Resources.Add("ErrorMessageText", CreateLabelStyle(12d, "RegularPoppins", "ErrorTextColor", TextAlignment.Start));

            var entryBorderStyle = new Style(typeof(PancakeView));
            entryBorderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5, 0, 0) });
            entryBorderStyle.Setters.Add(new Setter { Property = PancakeView.CornerRadiusProperty, Value = new CornerRadius(6) });
            entryBorderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            entryBorderStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            entryBorderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            entryBorderStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(15, 0) });
            entryBorderStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            Resources.Add("EntryBorder", entryBorderStyle);

            var primaryButtonStyle = new Style(typeof(Button)) { BasedOn = (Style)FindResource("ColorButton") };
            primaryButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 18 });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "RegularPoppins" });
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 16d });
            Resources.Add("PrimaryButton", primaryButtonStyle);

            var isNotNullOrEmptyConverter = new IsNotNullOrEmptyConverter();
            Resources.Add("IsNotNullOrEmptyConverter", isNotNullOrEmptyConverter);

            BackgroundColor = (Color)FindResource("PrimaryBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var root = new StackLayout { Padding = new Thickness(15, 20, 15, 40) };

            var backImage = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            backImage.SetBinding(TouchEffect.CommandProperty, "BackCommand");
            root.Children.Add(backImage);

            root.Children.Add(new Label { Text = Translate("Login"), Style = (Style)Resources["PageTitle"] });
            root.Children.Add(new Label { Text = Translate("PhoneNumber"), Style = (Style)Resources["EntryTitle"] });

            var phoneGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5)
            };

            var countryCodeBorder = new PancakeView { Style = (Style)Resources["EntryBorder"] };
            countryCodeBorder.SetBinding(TouchEffect.CommandProperty, "PopCountryCodeCommand");
            ApplyTouchAnimation(countryCodeBorder);
            countryCodeBorder.Border = CreateBorder("PrimaryButtonColor");

            var countryCodeLabel = new Label();
            countryCodeLabel.SetBinding(Label.TextProperty, "CountryCode");
            countryCodeLabel.Style = (Style)Resources["CountryCode"];

            var countryCodeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            countryCodeLayout.Children.Add(countryCodeLabel);
            countryCodeLayout.Children.Add(new Image
            {
                Source = "ic_down_chevron",
                HeightRequest = 6,
                VerticalOptions = LayoutOptions.Center
            });
            countryCodeBorder.Content = countryCodeLayout;
            phoneGrid.Children.Add(countryCodeBorder);

            var phoneNumberBorder = new PancakeView();
            Grid.SetColumn(phoneNumberBorder, 1);
            phoneNumberBorder.Style = (Style)Resources["EntryBorder"];
            phoneNumberBorder.Border = CreateBorder("SecondaryEntryBorderColor");

            PhoneNumberField = new Entry { ClassId = "PhoneNumber", StyleId = nameof(PhoneNumberField) };
            PhoneNumberField.Focused += EntryField_Focused;
            PhoneNumberField.Unfocused += EntryField_UnFocused;
            PhoneNumberField.Keyboard = Keyboard.Numeric;
            PhoneNumberField.SetBinding(Entry.TextProperty, "PhoneNumber");
            PhoneNumberField.Style = (Style)Resources["Entry"];
            PhoneNumberField.Effects.Add(new RemoveBorderEffect());
            phoneNumberBorder.Content = PhoneNumberField;
            phoneGrid.Children.Add(phoneNumberBorder);
            root.Children.Add(phoneGrid);

            root.Children.Add(CreateErrorLabel("PhoneNumberError", isNotNullOrEmptyConverter));

            root.Children.Add(new Label
            {
                Text = Translate("Password"),
                Style = (Style)Resources["EntryTitle"],
                Margin = new Thickness(0, 10, 0, 0)
            });

            var passwordBorder = new PancakeView();
            Grid.SetColumn(passwordBorder, 1);
            passwordBorder.Style = (Style)Resources["EntryBorder"];
            passwordBorder.Border = CreateBorder("SecondaryEntryBorderColor");

            var passwordGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            PasswordField = new Entry { ClassId = "Password", StyleId = nameof(PasswordField) };
            PasswordField.Focused += EntryField_Focused;
            PasswordField.Unfocused += EntryField_UnFocused;
            PasswordField.IsPassword = true;
            PasswordField.SetBinding(Entry.TextProperty, "Password");
            PasswordField.Style = (Style)Resources["Entry"];
            PasswordField.Effects.Add(new RemoveBorderEffect());
            passwordGrid.Children.Add(PasswordField);

            var showPasswordImage = new Image
            {
                Source = "ic_show_password",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 15,
                WidthRequest = 18
            };
            Grid.SetColumn(showPasswordImage, 1);
            var showPasswordTap = new TapGestureRecognizer();
            showPasswordTap.Tapped += HideShowPassword_Tapped;
            showPasswordImage.GestureRecognizers.Add(showPasswordTap);
            passwordGrid.Children.Add(showPasswordImage);

            passwordBorder.Content = passwordGrid;
            root.Children.Add(passwordBorder);

            root.Children.Add(CreateErrorLabel("PasswordError", isNotNullOrEmptyConverter));

            var forgotPasswordLayout = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };
            forgotPasswordLayout.SetBinding(TouchEffect.CommandProperty, "ForgotPasswordCommand");
            ApplyTouchAnimation(forgotPasswordLayout);
            forgotPasswordLayout.Children.Add(new Label
            {
                Text = Translate("ForgotPassword"),
                Style = (Style)Resources["SecondaryText"]
            });
            root.Children.Add(forgotPasswordLayout);

            var nextButton = new Button
            {
                Style = (Style)Resources["PrimaryButton"],
                Text = Translate("Next")
            };
            nextButton.SetBinding(TouchEffect.CommandProperty, "LoginCommand");
            root.Children.Add(nextButton);

            Content = root;
        }

        /// <summary>
        /// The color is resolved once, when the style is built. Later changes to that resource do
        /// not reach the style.
        /// </summary>
        private Style CreateLabelStyle(double fontSize, string fontFamily, string textColorKey, TextAlignment horizontalAlignment)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = fontFamily });
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource(textColorKey) });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = horizontalAlignment });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            return style;
        }

        private Border CreateBorder(string colorKey)
        {
            var border = new Border { Color = (Color)FindResource(colorKey) };
            border.SetValue(Border.ThicknessProperty, 1);
            return border;
        }

        private Label CreateErrorLabel(string errorPath, IValueConverter visibilityConverter)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, errorPath);
            label.Style = (Style)Resources["ErrorMessageText"];
            // Text and visibility bind the same path, so the label shows only while the error
            // string is non-empty.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(errorPath, converter: visibilityConverter));
            return label;
        }

        private static void ApplyTouchAnimation(BindableObject view)
        {
            view.SetValue(TouchEffect.AnimationDurationProperty, 250);
            view.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            // Pressed views shrink to 80% size and 60% opacity over 250 ms.
            view.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            view.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private object FindResource(string key)
        {
            // The page dictionary is searched first. A key such as "PrimaryBackgroundColor" that
            // is missing there falls through to Application.Current.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
