/*
 * Builds the item template for the ads list, where each item is a tappable grid holding one image;
 * a tap runs a command taken from AdsCV's binding context and passes the tapped item along.
 */
using FFImageLoading.Forms;
using FreshMvvm;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Announcement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateAdsItemTemplate()
        {
            return new DataTemplate(
                () =>
                {
                    Grid grid = new Grid { AutomationId = "AdCard" };

                    TapGestureRecognizer tap = new TapGestureRecognizer();
                    // The item's own BindingContext is the item itself, so the command is looked
                    // up on AdsCV's BindingContext instead.
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoAdsDetailsPageCommand", source: AdsCV));
                    // Binding "." passes the whole tapped item as the command parameter.
                    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    grid.GestureRecognizers.Add(tap);

                    // AspectFill at a fixed height of 300 crops images to fill the card.
                    CachedImage image = new CachedImage { DownsampleToViewSize = true, HorizontalOptions = LayoutOptions.FillAndExpand, Aspect = Aspect.AspectFill, HeightRequest = 300 };
                    image.SetBinding(CachedImage.SourceProperty, nameof(AnnouncementViewModel.FirstImageUrl));
                    grid.Children.Add(image);

                    return grid;
                });
        }
    }
}
