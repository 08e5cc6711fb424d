/*
 * Builds the guest profile page in code: local styles, a header, a profile card, and a reviews
 * card.
 */
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class ListGuestProfilePage : ContentPage
    {
        /// <summary>
        /// Every binding path resolves against the inherited BindingContext, which should expose
        /// Reviews, FirstThreeReviews and the three commands.
        /// </summary>
        private void InitializeComponent()
        {
            var appResources = Application.Current.Resources;

            var primaryText = new Style(typeof(Label));
            primaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            primaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" });
            primaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["PrimaryTextColor"] });
            primaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            primaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

            var secondaryText = new Style(typeof(Label));
            secondaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 9d });
            secondaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" });
            secondaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["PrimaryTextColor"] });
            secondaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            secondaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

            var tertiaryText = new Style(typeof(Label));
            tertiaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 10d });
            tertiaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "MediumPoppins" });
            tertiaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = appResources["PrimaryButtonColor"] });
            tertiaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            tertiaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = appResources["TertiaryBackgroundColor"] });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = appResources["SecondaryEntryBorderColor"] });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "LightPoppins" });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 12d });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = appResources["PrimaryTextColor"] });

            Resources = new ResourceDictionary
            {
                { "PrimaryText", primaryText },
                { "SecondaryText", secondaryText },
                { "TertiaryText", tertiaryText },
                { "EntryStyle", entryStyle }
            };

            BackgroundColor = (Color)appResources["FourthBackgroundColor"];
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var rootLayout = new StackLayout();

            // Header
            var header = new Grid { Padding = new Thickness(20, 10) };

            var backImage = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            backImage.SetBinding(TouchEffect.CommandProperty, "BackCommand");
            backImage.SetValue(TouchEffect.AnimationDurationProperty, 250);
            backImage.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            backImage.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            backImage.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
            header.Children.Add(backImage);

            var titleLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "GuestProfile" }.ProvideValue(null),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = primaryText,
                FontSize = 15
            };
            header.Children.Add(titleLabel);

            rootLayout.Children.Add(header);

            // Guest profile card
            var profileSection = new Grid { Padding = new Thickness(5) };
            profileSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var profileCardHolder = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)appResources["FourthBackgroundColor"],
                Padding = new Thickness(10)
            };

            var profileCard = new PancakeView
            {
                BackgroundColor = (Color)appResources["PrimaryBackgroundColor"],
                HeightRequest = 320,
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)appResources["ShadowCake"]
            };

            var profileGrid = new Grid { HorizontalOptions = LayoutOptions.Center };

            var guestImageLayout = new StackLayout { Margin = new Thickness(15) };
            var guestImage = new CachedImage
            {
                DownsampleToViewSize = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 140,
                WidthRequest = 140
            };
            guestImage.SetBinding(CachedImage.SourceProperty, "Reviews.GuestImageUrl");
            guestImage.SetBinding(TouchEffect.CommandProperty, "PopCustomerImageCommand");
            guestImage.SetBinding(TouchEffect.CommandParameterProperty, "Reviews.GuestImageUrl");
            guestImage.SetValue(TouchEffect.NativeAnimationProperty, true);
            guestImageLayout.Children.Add(guestImage);
            profileGrid.Children.Add(guestImageLayout);

            var guestDetailsGrid = new Grid();
            Grid.SetRow(guestDetailsGrid, 1);
            guestDetailsGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            };
            guestDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var guestInfoGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetColumn(guestInfoGrid, 1);
            guestInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            guestInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var guestNameLabel = new Label { HorizontalOptions = LayoutOptions.Center, Style = primaryText };
            guestNameLabel.SetBinding(Label.TextProperty, "Reviews.GuestInitialName");
            Grid.SetRow(guestNameLabel, 0);
            guestInfoGrid.Children.Add(guestNameLabel);

            var guestIdLabel = new Label { HorizontalOptions = LayoutOptions.Center, Style = primaryText };
            guestIdLabel.SetBinding(Label.TextProperty, "Reviews.IcPassport");
            Grid.SetRow(guestIdLabel, 1);
            guestInfoGrid.Children.Add(guestIdLabel);

            var ratingGrid = new Grid();
            Grid.SetRow(ratingGrid, 2);
            ratingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ratingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var ratingImage = new Image
            {
                Source = "ic_rating",
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(ratingImage, 0);
            ratingGrid.Children.Add(ratingImage);

            var ratingLabel = new Label { HorizontalOptions = LayoutOptions.Start, Style = primaryText };
            ratingLabel.SetBinding(Label.TextProperty, new Binding("Reviews.Rating", stringFormat: "{0:0.0} Rating Average"));
            Grid.SetColumn(ratingLabel, 1);
            ratingGrid.Children.Add(ratingLabel);
            guestInfoGrid.Children.Add(ratingGrid);

            var tripsGrid = new Grid();
            Grid.SetRow(tripsGrid, 3);
            tripsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            tripsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tripsImage = new Image
            {
                Source = "ic_dasher_car",
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(tripsImage, 0);
            tripsGrid.Children.Add(tripsImage);

            var tripsLabel = new Label { HorizontalOptions = LayoutOptions.Start, Style = primaryText };
            tripsLabel.SetBinding(Label.TextProperty, new Binding("Reviews.TotalRent", stringFormat: "{0} Trip(s) in Lorbetra"));
            Grid.SetColumn(tripsLabel, 1);
            tripsGrid.Children.Add(tripsLabel);
            guestInfoGrid.Children.Add(tripsGrid);

            guestDetailsGrid.Children.Add(guestInfoGrid);
            profileGrid.Children.Add(guestDetailsGrid);
            profileCard.Content = profileGrid;
            profileCardHolder.Children.Add(profileCard);
            profileSection.Children.Add(profileCardHolder);
            rootLayout.Children.Add(profileSection);

            // Reviews from hosts
            var reviewsSection = new Grid
            {
                Padding = new Thickness(5),
                Margin = new Thickness(0, -20, 0, 0)
            };

            var reviewsCardHolder = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)appResources["FourthBackgroundColor"],
                Padding = new Thickness(10)
            };

            var reviewsCard = new PancakeView
            {
                BackgroundColor = (Color)appResources["PrimaryBackgroundColor"],
                CornerRadius = 20,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)appResources["ShadowCake"]
            };

            var reviewsGrid = new Grid();
            reviewsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            reviewsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            reviewsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            reviewsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            reviewsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var reviewsTitleLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "ReviewsFromHosts" }.ProvideValue(null),
                Style = primaryText,
                Padding = new Thickness(10),
                FontSize = 12,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(reviewsTitleLabel, 0);
            Grid.SetColumn(reviewsTitleLabel, 0);
            reviewsGrid.Children.Add(reviewsTitleLabel);

            var reviewsList = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 5
            };
            reviewsList.SetBinding(BindableLayout.ItemsSourceProperty, "FirstThreeReviews");
            Grid.SetRow(reviewsList, 1);
            Grid.SetColumn(reviewsList, 0);
            Grid.SetColumnSpan(reviewsList, 2);

            var reviewTemplate = new DataTemplate();
            var reviewTemplateLoader = new ReviewTemplate();
            reviewTemplateLoader.parentValues = new object[]
            {
                reviewTemplate, reviewsList, reviewsGrid, reviewsCard, reviewsCardHolder, reviewsSection, rootLayout, this
            };
            reviewTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)reviewTemplate).LoadTemplate = reviewTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(reviewsList, reviewTemplate);
            reviewsGrid.Children.Add(reviewsList);

            var seeAllLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "SeeAllReviews" }.ProvideValue(null),
                Margin = new Thickness(0, 0, 0, 10),
                Style = tertiaryText,
                HorizontalOptions = LayoutOptions.Center
            };
            seeAllLabel.SetBinding(TouchEffect.CommandProperty, "ViewAllReviewsCommand");
            seeAllLabel.SetValue(TouchEffect.AnimationDurationProperty, 50);
            seeAllLabel.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            seeAllLabel.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            seeAllLabel.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
            Grid.SetRow(seeAllLabel, 2);
            Grid.SetColumn(seeAllLabel, 0);
            Grid.SetColumnSpan(seeAllLabel, 2);
            reviewsGrid.Children.Add(seeAllLabel);

            reviewsCard.Content = reviewsGrid;
            reviewsCardHolder.Children.Add(reviewsCard);
            reviewsSection.Children.Add(reviewsCardHolder);
            rootLayout.Children.Add(reviewsSection);

            Content = rootLayout;
        }
    }
}
