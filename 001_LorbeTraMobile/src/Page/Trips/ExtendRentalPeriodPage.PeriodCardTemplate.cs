/*
 * Builds the card shown for each extension period, binding its text, colours and tap command to
 * that item's period view model so the card's look follows the view model.
 */
using System.Collections.Generic;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class ExtendRentalPeriodPage : ContentPage
    {
        private static DataTemplate CreatePeriodTemplate()
        {
            // The factory runs once for each card it creates; binding paths resolve against that
            // card's item.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontFamily = "MediumPoppins",
                    FontSize = 12
                };
                label.SetBinding(Label.TextProperty, nameof(PeriodExtensionViewModel.Display));
                label.SetBinding(Label.TextColorProperty, nameof(PeriodExtensionViewModel.TextColor));

                var border = new Border
                {
                    Thickness = 1
                };
                border.SetBinding(Border.ColorProperty, nameof(PeriodExtensionViewModel.BorderColor));

                var tapGesture = new TapGestureRecognizer();
                // A tap anywhere on the card runs the item's SelectPeriodCommand; no command
                // parameter is set.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PeriodExtensionViewModel.SelectPeriodCommand));

                // Both resource keys must exist when a card is built, or the lookup throws; the
                // margin leaves 10 to the right and 20 below each card.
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
