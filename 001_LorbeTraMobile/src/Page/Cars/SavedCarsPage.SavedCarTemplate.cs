/*
 * Builds in code the per-item layout for the saved-cars list: a vertical stack of cover image,
 * badges, details, rates and rating, each bound by property name to a CarViewModel. Visibility of
 * the badges and rates follows the car's flags, and a tap anywhere on the item is routed to the
 * page model's selection command.
 */
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars {
 public partial class SavedCarsPage : ContentPage {
  /// <summary>
  /// The lambda runs once for each item the list realizes, so every item gets its own controls and
  /// its own binding context.
  /// </summary>
  private static DataTemplate CreateSavedCarTemplate() {
   return new DataTemplate(() => {
    // AspectFill with a fixed 160 height fills the strip and crops the image rather than
    // letterboxing it.
    var cover = new Image { Aspect = Aspect.AspectFill, HeightRequest = 160 };
    cover.SetBinding(Image.SourceProperty, nameof(CarViewModel.CoverImage));

    var dailyBadge = new Label { Text = "Daily" };
    dailyBadge.SetBinding(VisualElement.IsVisibleProperty, nameof(CarViewModel.IsDaily));

    var name = new Label { FontAttributes = FontAttributes.Bold };
    name.SetBinding(Label.TextProperty, nameof(CarViewModel.DisplayName));

    var rushHour = new Label { Text = "Rush hour" };
    rushHour.SetBinding(VisualElement.IsVisibleProperty, nameof(CarViewModel.IsRushHourBooking));

    var location = new Label();
    location.SetBinding(Label.TextProperty, nameof(CarViewModel.LocationAt));

    var trips = new Label();
    trips.SetBinding(Label.TextProperty, nameof(CarViewModel.TotalTrips));

    var feeRate = new Label();
    feeRate.SetBinding(Label.TextProperty, nameof(CarViewModel.FeeRate));
    // Together with the day-rate binding below, a daily car shows only its day rate and any other
    // car shows only its fee rate.
    feeRate.Triggers.Add(new DataTrigger(typeof(Label)) {
     Binding = new Binding(nameof(CarViewModel.IsDaily)),
     Value = true,
     Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
    });

    var dayRate = new Label();
    dayRate.SetBinding(Label.TextProperty, nameof(CarViewModel.DayRate));
    dayRate.SetBinding(VisualElement.IsVisibleProperty, nameof(CarViewModel.IsDaily));

    var rating = new SfRating();
    rating.SetBinding(SfRating.ValueProperty, nameof(CarViewModel.Rating));

    var tap = new TapGestureRecognizer();
    // As in SavedCarsPage.xaml, the tap runs the page model's SelectCarCommand; "." binds the
    // parameter to the whole CarViewModel, which is what a tap passes along.
    tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(SavedCarsPageModel.SelectCarCommand), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SavedCarsPageModel))));
    tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

    // Children order is the top-to-bottom display order.
    var layout = new StackLayout {
     Children = { cover, dailyBadge, name, rushHour, location, trips, feeRate, dayRate, rating }
    };
    // The recognizer sits on the whole stack, so a tap on any child selects the car.
    layout.GestureRecognizers.Add(tap);
    return layout;
   });
  }
 }
}
