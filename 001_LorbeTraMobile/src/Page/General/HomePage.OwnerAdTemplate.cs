/*
 * Builds the home page's owner-ad card as a grid holding one cached image. A tap on a card sends
 * that card's item to a command taken from the binding context of OwnerAds.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.ViewModel.Announcement;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage{
        private DataTemplate CreateOwnerAdTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { AutomationId = "AdCard" };

                var tap = new TapGestureRecognizer();
                // The command is resolved through OwnerAds rather than the card, because each
                // card's own binding context is its item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoAdsDetailsPageCommand", source: OwnerAds));
                // The "." path passes the tapped card's item itself as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var image = new CachedImage
                {
                    DownsampleToViewSize = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 300
                };
                image.SetBinding(CachedImage.SourceProperty, nameof(AnnouncementViewModel.FirstImageUrl));
                grid.Children.Add(image);

                return grid;
            });
        }
    }
}
