/*
 * Builds the promotions page in code. Page-local label and entry styles are registered first, then
 * the page adds a header with back and refresh actions and a two-tab view: one tab lists the
 * user's vouchers, the other puts a code search bar above redeemable vouchers. In each tab, a
 * voucher list and an empty-state panel share one grid cell, and the panel shows only when a state
 * property matches Empty. Commands, the entered code and item sources are bound by name to the
 * page's binding context.
 */
using Syncfusion.XForms.TabView;
using LorbeTra.Mobile.Templates;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Voucher
{
    public partial class AllPromotionsPage : ContentPage
    {
        private Image RefreshImage;
        private SfTabView promoTab;
        private CollectionView VoucherLV;
        private CollectionView RedeemVoucherLV;

        /// <summary>
        /// Resources is replaced before anything else, and the styles are added before the controls
        /// that look them up through GetResource.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();

            var primaryText = new Style(typeof(Label));
            primaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            primaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "SemiBoldPoppins" });
            primaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetResource("PrimaryTextColor") });
            primaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            primaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("PrimaryText", primaryText);

            var secondaryText = new Style(typeof(Label));
            secondaryText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 9d });
            secondaryText.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "RegularPoppins" });
            secondaryText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetResource("PrimaryTextColor") });
            secondaryText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            secondaryText.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("SecondaryText", secondaryText);

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetResource("TertiaryBackgroundColor") });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = GetResource("SecondaryEntryBorderColor") });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "LightPoppins" });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 12d });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = GetResource("PrimaryTextColor") });
            Resources.Add("EntryStyle", entryStyle);

            Resources.Add("EmptyConverter", new EnumToBoolConverter());

            BackgroundColor = (Color)GetResource("PrimaryBackgroundColor");
            NavigationPage.SetHasNavigationBar(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var root = new StackLayout();

            var header = new Grid { Padding = new Thickness(20, 10) };
            var backImage = new Image
            {
                Source = "ic_black_back",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            ApplyTouchEffect(backImage, "BackCommand");
            header.Children.Add(backImage);
            header.Children.Add(new Label
            {
                Text = Translate("Promos"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetResource("PrimaryText"),
                FontSize = 15
            });
            root.Children.Add(header);

            var refreshLayout = new StackLayout
            {
                Padding = new Thickness(20, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            ApplyTouchEffect(refreshLayout, "RefreshCommand");
            RefreshImage = new Image
            {
                Source = "ic_refresh",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            refreshLayout.Children.Add(RefreshImage);
            refreshLayout.Children.Add(new Label
            {
                Text = Translate("Refresh"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = "RegularPoppins",
                TextColor = Color.FromHex("#00B1FF"),
                FontSize = 14,
                Margin = new Thickness(0, 2, 0, 0)
            });
            root.Children.Add(refreshLayout);

            promoTab = new SfTabView
            {
                BackgroundColor = Color.Transparent,
                TabHeaderBackgroundColor = Color.Transparent,
                VisibleHeaderCount = 2,
                SelectionIndicatorSettings = new SelectionIndicatorSettings
                {
                    Color = (Color)GetResource("PrimaryButtonColor"),
                    Position = SelectionIndicatorPosition.Bottom,
                    StrokeThickness = 5
                }
            };
            promoTab.SelectionChanged += promoTab_SelectionChanged;

            var myPromosContent = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            var myPromosList = new Grid();
            VoucherLV = CreateVoucherList("Vouchers", new DataTemplate(LoadVoucherTemplate));
            myPromosList.Children.Add(VoucherLV);
            myPromosList.Children.Add(CreateEmptyState("MyVoucherState", "EmptyClaimedVouchers"));
            myPromosContent.Children.Add(myPromosList);

            promoTab.Items.Add(new SfTabItem
            {
                Title = Translate("MyPromos"),
                TitleFontFamily = "RegularPoppins",
                TitleFontSize = 14,
                SelectionColor = (Color)GetResource("PrimaryButtonColor"),
                Content = myPromosContent
            });

            var redeemableContent = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var searchBar = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 0,
                Padding = new Thickness(20, 10, 20, 0)
            };

            var codeEntry = new Entry
            {
                Placeholder = Translate("EnterCodeHere"),
                Style = (Style)GetResource("EntryStyle")
            };
            codeEntry.SetBinding(Entry.TextProperty, "Code");
            codeEntry.Effects.Add(new RemoveBorderEffect());

            searchBar.Children.Add(new PancakeView
            {
                CornerRadius = new CornerRadius(5, 0, 5, 0),
                Padding = new Thickness(10, 0),
                BackgroundColor = (Color)GetResource("TertiaryBackgroundColor"),
                Content = codeEntry
            });

            var searchButton = new Button
            {
                Text = Translate("Search"),
                BackgroundColor = Color.FromHex("#EF5455"),
                TextTransform = TextTransform.None,
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.End,
                TextColor = (Color)GetResource("PrimaryBackgroundColor"),
                FontFamily = "RegularPoppins"
            };
            Grid.SetColumn(searchButton, 1);
            searchButton.SetBinding(Button.CommandProperty, "SearchVoucherCommand");
            searchBar.Children.Add(searchButton);
            redeemableContent.Children.Add(searchBar);

            var redeemableList = new Grid();
            Grid.SetRow(redeemableList, 1);
            RedeemVoucherLV = CreateVoucherList("RedeemableVouchers", new DataTemplate(LoadRedeemVoucherTemplate));
            redeemableList.Children.Add(RedeemVoucherLV);
            redeemableList.Children.Add(CreateEmptyState("RedeemableVoucherState", "EmptyRedeemableVouchers"));
            redeemableContent.Children.Add(redeemableList);

            promoTab.Items.Add(new SfTabItem
            {
                Title = Translate("RedeemablePromos"),
                TitleFontFamily = "RegularPoppins",
                TitleFontSize = 14,
                SelectionColor = (Color)GetResource("PrimaryButtonColor"),
                Content = redeemableContent
            });

            root.Children.Add(promoTab);
            Content = root;
        }

        /// <summary>
        /// One of the user's own vouchers: title, description, code and expiry; a tap opens its
        /// details.
        /// </summary>
        private object LoadVoucherTemplate()
        {
            var title = new Label { Style = (Style)GetResource("PrimaryText") };
            title.SetBinding(Label.TextProperty, nameof(VoucherViewModel.Title));
            var shortDesc = new Label { Style = (Style)GetResource("SecondaryText") };
            shortDesc.SetBinding(Label.TextProperty, nameof(VoucherViewModel.ShortDesc));
            var code = new Label { Style = (Style)GetResource("PrimaryText") };
            code.SetBinding(Label.TextProperty, nameof(VoucherViewModel.Code));
            var expiredDate = new Label { Style = (Style)GetResource("SecondaryText") };
            // The binding shows the expiry as "exp" followed by the day, abbreviated month and
            // four-digit year.
            expiredDate.SetBinding(Label.TextProperty, nameof(VoucherViewModel.ExpiredDate), stringFormat: "exp {0:dd MMM yyyy}");

            var card = new StackLayout { Padding = 10, Children = { title, shortDesc, code, expiredDate } };
            var tap = new TapGestureRecognizer();
            // Inside a card the binding context is the voucher item, so the command is reached
            // through the list's BindingContext. VoucherLV is read when a card is created, which
            // happens after the field is assigned.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoVoucherDetailsPageCommand", source: VoucherLV));
            // "." passes the bound voucher item itself as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            card.GestureRecognizers.Add(tap);
            return card;
        }

        /// <summary>
        /// A public voucher: the promotion card, with its Redeem button.
        /// </summary>
        private object LoadRedeemVoucherTemplate()
        {
            // A fresh view is produced from the promotion template for each realized item.
            return CreatePromotionItemTemplate().CreateContent();
        }

        private CollectionView CreateVoucherList(string itemsPath, DataTemplate itemTemplate)
        {
            var list = new CollectionView
            {
                BackgroundColor = Color.Transparent,
                SelectionMode = SelectionMode.Single,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 5 },
                ItemTemplate = itemTemplate
            };
            // The items come from the named binding-context property, so one helper serves both
            // lists.
            list.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
            return list;
        }

        private StackLayout CreateEmptyState(string statePath, string titleKey)
        {
            var converter = (IValueConverter)GetResource("EmptyConverter");

            var container = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The container and the EmptyState share the same binding, so both are visible only
            // when the state converts to true against Empty.
            container.SetBinding(IsVisibleProperty, new Binding(statePath, converter: converter, converterParameter: Enum.State.Empty));

            var emptyState = new EmptyState
            {
                Title = Translate(titleKey),
                CommandText = Translate("Refresh")
            };
            emptyState.SetBinding(IsVisibleProperty, new Binding(statePath, converter: converter, converterParameter: Enum.State.Empty));
            emptyState.SetValue(EmptyState.ImageSourceProperty, ImageSource.FromFile("ic_empty_car"));
            emptyState.SetBinding(EmptyState.CommandProperty, "RefreshCommand");

            container.Children.Add(emptyState);
            return container;
        }

        private static void ApplyTouchEffect(View view, string commandPath)
        {
            view.SetBinding(TouchEffect.CommandProperty, commandPath);
            // A pressed view shrinks to 80% scale and 60% opacity over 250 ms.
            view.SetValue(TouchEffect.AnimationDurationProperty, 250);
            view.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            view.SetValue(TouchEffect.PressedScaleProperty, 0.8);
            view.SetValue(TouchEffect.PressedOpacityProperty, 0.6);
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private object GetResource(string key)
        {
            // Keys are looked up on the page first and then in the application resources, so page
            // styles override application ones.
            return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
        }
    }
}
