/*
 * Builds the item templates for the car details page: car images render as cached, aspect-filled
 * pictures whose touch command comes from AdsCV's BindingContext, and features render as a 50×50
 * icon above a centered label. Styles are looked up in the page's resources, then the
 * application's.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace LorbeTra.Mobile.Page.Cars
{
    public partial class CarDetailsPage : ContentPage
    {
        private DataTemplate CreateCarImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, nameof(CarImageViewModel.ImageUrl));
                // The source is AdsCV rather than the item, so a tap runs the command on AdsCV's
                // BindingContext instead of anything on CarImageViewModel; AdsCV is read each time
                // an item is created.
                image.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ViewAllImagesCommand", source: AdsCV));
                return image;
            });
        }

        private DataTemplate CreateFeatureTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var icon = new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 50d,
                    HeightRequest = 50d,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                icon.SetBinding(Image.SourceProperty, nameof(FeaturesViewModel.ImageUrl));
                layout.Children.Add(icon);

                var name = new Label();
                name.SetBinding(Label.TextProperty, nameof(FeaturesViewModel.Name));
                // A missing key gives null, which leaves the label with its default style.
                name.Style = FindStyle("SecondaryText");
                name.HorizontalTextAlignment = TextAlignment.Center;
                layout.Children.Add(name);

                return layout;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application ones, and an entry under the key that is not a
            // Style yields null here without falling back to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            var application = Xamarin.Forms.Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value))
                return value as Style;

            return null;
        }
    }
}
