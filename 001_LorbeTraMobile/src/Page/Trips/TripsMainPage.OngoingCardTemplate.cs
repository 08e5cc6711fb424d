/*
 * Builds, in code, the view tree for one trip card: an outer padded stack holds a rounded, styled
 * panel, and the panel lays out a status icon beside a column of status text, car name with a
 * plate badge, and rental period. No data is read here, because every text and image value is a
 * Binding by property name; values appear only once the returned view's BindingContext is an
 * object exposing those properties. Colors and the panel style come from the application-wide
 * resource dictionary when the method runs, so Application.Current and those keys must exist
 * before a card is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;
using LorbeTra.Mobile.ViewModel.Trips;
using Syncfusion.ListView.XForms;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class TripsMainPage : ContentPage
    {
        private sealed partial class TripItemTemplate
        {
            /// <summary>
            /// Each call creates a fresh tree, so no control is shared between list rows; the root
            /// is a StackLayout returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Outer wrapper: 10 units of padding on every side space the cards apart, and its
                // background uses the same PrimaryBackgroundColor key as the inner panel. The
                // resource lookup fails if the key is absent, and the cast fails if the stored
                // value is not a Color.
                var tmp = new StackLayout();
                ((global::Xamarin.Forms.StackLayout)tmp).SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10d));
                ((global::Xamarin.Forms.VisualElement)tmp).BackgroundColor = ((global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["PrimaryBackgroundColor"]);
                ((global::Xamarin.Forms.StackLayout)tmp).SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 125.0);
                // The ShadowCake style is assigned before the local values below, and values set
                // directly on an element take precedence over style setters, so the padding,
                // background and height set here win over whatever the style sets for them.
                var tmp2 = new global::Xamarin.Forms.PancakeView.PancakeView();
                ((global::Xamarin.Forms.VisualElement)tmp2).Style = ((global::Xamarin.Forms.Style)global::Xamarin.Forms.Application.Current.Resources["ShadowCake"]);
                // CornerRadiusTypeConverter turns the single number "2" into a CornerRadius of 2
                // on all four corners.
                tmp2.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("2"));
                ((global::Xamarin.Forms.Layout)tmp2).SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10d));
                ((global::Xamarin.Forms.VisualElement)tmp2).BackgroundColor = ((global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["PrimaryBackgroundColor"]);
                ((global::Xamarin.Forms.VisualElement)tmp2).SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 125.0);
                // Horizontal row with the icon on the left and the text column on the right.
                var tmp3 = new StackLayout();
                tmp3.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
                // The source is bound to TripDisplayStatusIcon and sized to a fixed 65 by 65 plus
                // a 5 margin, so the icon takes 75 units of row width whatever the image's own
                // size.
                var tmp4 = new Xamarin.Forms.Image();
                ((global::Xamarin.Forms.Image)tmp4).SetBinding(global::Xamarin.Forms.Image.SourceProperty, new Binding("TripDisplayStatusIcon"));
                ((global::Xamarin.Forms.View)tmp4).SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 65.0);
                ((global::Xamarin.Forms.View)tmp4).SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 65.0);
                ((global::Xamarin.Forms.View)tmp4).SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5d));
                ((global::Xamarin.Forms.View)tmp4).SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                ((global::Xamarin.Forms.View)tmp4).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp3).Children.Add(tmp4);
                // The text column uses zero spacing so its lines sit tight, and it is centred
                // vertically to line up with the centred icon. The period label supplies its own
                // gap through a top margin.
                var tmp6 = new StackLayout();
                ((global::Xamarin.Forms.StackLayout)tmp6).SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0d);
                ((global::Xamarin.Forms.View)tmp6).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                // Status line at size 15, bold, in the PrimaryTextColor resource. The font family
                // is a plain name, so it resolves only against fonts available to the app.
                var tmp7 = new Label();
                ((global::Xamarin.Forms.Label)tmp7).SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("TripDisplayStatusText"));
                ((global::Xamarin.Forms.Label)tmp7).TextColor = ((global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["PrimaryTextColor"]);
                ((global::Xamarin.Forms.Label)tmp7).SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "MediumPoppins");
                ((global::Xamarin.Forms.Label)tmp7).SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("15"));
                ((global::Xamarin.Forms.Label)tmp7).SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp6).Children.Add(tmp7);
                // The car name and the plate badge share one line, 5 units apart.
                var tmp9 = new StackLayout();
                tmp9.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
                ((global::Xamarin.Forms.StackLayout)tmp9).SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 5d);
                // Equal red, green and blue components of about 0.27 give a neutral grey. It is
                // darker than the 0.53 grey used for the period line, so the car name reads
                // stronger.
                var tmp10 = new Label();
                ((global::Xamarin.Forms.Label)tmp10).SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("CarDisplayName"));
                ((global::Xamarin.Forms.Label)tmp10).SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "LightPoppins");
                ((global::Xamarin.Forms.Label)tmp10).SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("13"));
                ((global::Xamarin.Forms.Label)tmp10).SetValue(global::Xamarin.Forms.Label.TextColorProperty, new Color(0.2666666805744171, 0.2666666805744171, 0.2666666805744171));
                ((global::Xamarin.Forms.Label)tmp10).SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp9).Children.Add(tmp10);
                // Plate badge: a panel with radius 5 whose background is PrimaryTextColor, the
                // same key used for the status text. White text sits on it, and the padding is 5
                // horizontal and 2 vertical (left, top, right, bottom).
                var tmp12 = new global::Xamarin.Forms.PancakeView.PancakeView();
                tmp12.SetValue(global::Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new global::Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("5"));
                ((global::Xamarin.Forms.VisualElement)tmp12).BackgroundColor = ((global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["PrimaryTextColor"]);
                ((global::Xamarin.Forms.Layout)tmp12).SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5d, 2d, 5d, 2d));
                // The plate label becomes the badge's single Content instead of a child in a list.
                var tmp13 = new Label();
                ((global::Xamarin.Forms.Label)tmp13).SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("PlateNumber"));
                ((global::Xamarin.Forms.Label)tmp13).SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "RegularPoppins");
                ((global::Xamarin.Forms.Label)tmp13).SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
                ((global::Xamarin.Forms.Label)tmp13).SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
                ((global::Xamarin.Forms.ContentView)tmp12).SetValue(global::Xamarin.Forms.ContentView.ContentProperty, tmp13);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp9).Children.Add(tmp12);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp6).Children.Add(tmp9);
                // The rental period uses a lighter grey, and Thickness(0, 8, 0, 0) adds space only
                // above it, which separates it from the car line inside the zero-spacing column.
                var tmp15 = new Label();
                ((global::Xamarin.Forms.Label)tmp15).SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("CarRentalPeriod"));
                ((global::Xamarin.Forms.Label)tmp15).SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "LightPoppins");
                ((global::Xamarin.Forms.Label)tmp15).SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("13"));
                ((global::Xamarin.Forms.Label)tmp15).SetValue(global::Xamarin.Forms.Label.TextColorProperty, new Color(0.5333333611488342, 0.5333333611488342, 0.5333333611488342));
                ((global::Xamarin.Forms.View)tmp15).SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0d, 8d, 0d, 0d));
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp6).Children.Add(tmp15);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp3).Children.Add(tmp6);
                ((global::Xamarin.Forms.ContentView)tmp2).SetValue(global::Xamarin.Forms.ContentView.ContentProperty, tmp3);
                ((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)tmp).Children.Add(tmp2);
                // Bindings stay unresolved until the caller assigns a BindingContext. A bound
                // property that the item lacks leaves that control at its default value instead of
                // throwing.
                return tmp;
            }
        }
    }
}
