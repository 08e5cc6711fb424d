/*
 * Builds, in code, the data template for a home-page category card: a cached image fills a grid,
 * with the category name laid over its bottom edge, all wrapped in a rounded, shadowed
 * PancakeView. Styles and colors are looked up by key, first in the page's own resources and then
 * in the application's. Each card binds to its item's ImageUrl, Name and ClickCarTagCommand.
 */
using FFImageLoading.Forms;
using FreshMvvm;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        private T FindResource<T>(string key)
        {
            // Page resources take precedence. A key missing from both dictionaries throws on the
            // application lookup, and a value of another type throws on the cast.
            if (Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private DataTemplate CreateCategoryCardTemplate()
        {
            // This factory runs once for each card created, so every card gets its own views and
            // repeats the resource lookups.
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageUrl");

                var nameLabel = new Label
                {
                    Style = FindResource<Style>("SecondaryText"),
                    TextColor = FindResource<Color>("PrimaryBackgroundColor"),
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(10, 5)
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                var grid = new Grid
                {
                    BackgroundColor = FindResource<Color>("PrimaryBackgroundColor")
                };
                // Tapping anywhere on the grid runs the item's command through the touch effect.
                grid.SetBinding(TouchEffect.CommandProperty, "ClickCarTagCommand");
                grid.Children.Add(image);
                // Both children sit in the grid's single cell, and the label is added second so it
                // draws on top of the image.
                grid.Children.Add(nameLabel);

                return new PancakeView
                {
                    StyleId = "CategoryCard",
                    Style = FindResource<Style>("ShadowCake"),
                    CornerRadius = new CornerRadius(18),
                    Margin = new Thickness(5, 10, 5, 10),
                    WidthRequest = 160,
                    HeightRequest = 200,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = grid
                };
            });
        }
    }
}
