using System.Collections.Generic;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendRentalPeriodPage : ContentPage
    {
        public ExtendRentalPeriodPage()
        {
            InitializeComponent();

            // The template is set before the items source so each card is built with it as the
            // items are added.
            BindableLayout.SetItemTemplate(PeriodStackLayout, CreatePeriodTemplate());

            // Each item holds the page's SelectPeriodCommand as read at this point in the
            // constructor, so a value assigned later does not reach the cards. Prices are fixed
            // here; Amount doubles with each step after 3 months (600, 1200, 2400).
            BindableLayout.SetItemsSource(PeriodStackLayout, new List<PeriodExtensionViewModel>
            {
                 new PeriodExtensionViewModel
                {
                    Display = "1 Month",
                    Duration = "1 Month",
                    Amount = 200,
                     PrimaryBackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                     TextColor = (Color)Application.Current.Resources["PrimaryLabelColor"],
                     BorderColor = Color.Transparent,
                    SelectPeriodCommand = SelectPeriodCommand
                },
                 new PeriodExtensionViewModel
                {
                    Display = "3 Months",
                    Duration = "3 Months",
                    Amount = 600,
                     PrimaryBackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                     TextColor = (Color)Application.Current.Resources["PrimaryLabelColor"],
                     BorderColor = Color.Transparent,
                    SelectPeriodCommand = SelectPeriodCommand
                },
                  new PeriodExtensionViewModel
                {
                    Display = "6 Months",
                    Duration = "6 Months",
                    Amount = 1200,
                     PrimaryBackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                     TextColor = (Color)Application.Current.Resources["PrimaryLabelColor"],
                     BorderColor = Color.Transparent,
                    SelectPeriodCommand = SelectPeriodCommand
                },
                    new PeriodExtensionViewModel
                {
                    Display = "12 Months",
                    Duration = "12 Months",
                    Amount = 2400,
                     PrimaryBackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                     TextColor = (Color)Application.Current.Resources["PrimaryLabelColor"],
                     BorderColor = Color.Transparent,
                    SelectPeriodCommand = SelectPeriodCommand
                },

            });


        }

        /// <summary>
        /// The factory runs once per item; the resource lookups throw if "ShadowCake" or
        /// "PrimaryBackgroundColor" is missing from the application resources.
        /// </summary>
        private static DataTemplate CreatePeriodTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontFamily = "MediumPoppins",
                    FontSize = 12
                };
                // Bindings take their source from each card's BindingContext, which BindableLayout
                // sets to the item, so these property names must match PeriodExtensionViewModel.
                label.SetBinding(Label.TextProperty, nameof(PeriodExtensionViewModel.Display));
                label.SetBinding(Label.TextColorProperty, nameof(PeriodExtensionViewModel.TextColor));

                var border = new Border
                {
                    Thickness = 1
                };
                // A transparent border keeps the 1-unit outline in the layout, so a later colour
                // change does not resize the card.
                border.SetBinding(Border.ColorProperty, nameof(PeriodExtensionViewModel.BorderColor));

                var tapGesture = new TapGestureRecognizer();
                // The command is bound rather than handled here, so tapping a card does nothing
                // when an item's SelectPeriodCommand is null.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PeriodExtensionViewModel.SelectPeriodCommand));

                var card = new PancakeView
                {
                    Padding = new Thickness(25, 15, 25, 15),
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 10, 20),
                    CornerRadius = 5,
                    Style = (Style)Application.Current.Resources["ShadowCake"],
                    BackgroundColor = (Color)Application.Current.Resources["PrimaryBackgroundColor"],
                    Border = border,
                    Content = label
                };
                card.GestureRecognizers.Add(tapGesture);

                return card;
            });
        }
    }
}
