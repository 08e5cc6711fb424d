/*
 * Builds in code the card that shows one trip in a list: a DataTemplate whose factory makes a new
 * set of views for each item and binds them by property name to that item's binding context. The
 * card stacks the car image, name, plate, rental period, an owner row and a coloured status badge
 * inside a padded frame.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms.PancakeView;

namespace LorbeTra.Mobile.Page.Trips
{
public partial class TripsMainPage : ContentPage
	{

		private static DataTemplate CreateTripItemTemplate()
		{
			// The factory lambda runs each time the list needs a new cell, so no view instance is
			// shared between items.
			return new DataTemplate(() =>
			{
				var carImage = new Image { Aspect = Aspect.AspectFill, HeightRequest = 150 };
				// nameof keeps the path in step with renames, but the path still resolves at
				// runtime against whatever object is the binding context.
				carImage.SetBinding(Image.SourceProperty, nameof(TripViewModel.CarImageUrl));

				var carNameLabel = new Label { FontAttributes = FontAttributes.Bold };
				carNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarDisplayName));

				var plateNumberLabel = new Label();
				plateNumberLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.PlateNumber));

				var rentalPeriodLabel = new Label();
				rentalPeriodLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.CarRentalPeriod));

				var ownerPhoto = new Image { WidthRequest = 40, HeightRequest = 40, Aspect = Aspect.AspectFill };
				ownerPhoto.SetBinding(Image.SourceProperty, nameof(TripViewModel.OwnerPhotoUrl));

				var ownerNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
				ownerNameLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.NameDisplay));

				var statusLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
				statusLabel.SetBinding(Label.TextProperty, nameof(TripViewModel.TripStatus));
				statusLabel.SetBinding(Label.TextColorProperty, nameof(TripViewModel.TripStatusTextColor));

				var statusBadge = new Frame
				{
					Padding = new Thickness(8, 4),
					HasShadow = false,
					CornerRadius = 10,
					HorizontalOptions = LayoutOptions.End,
					Content = statusLabel
				};
				// The badge background and the label's text colour come from two separate view
				// model properties.
				statusBadge.SetBinding(VisualElement.BackgroundColorProperty, nameof(TripViewModel.TripStatusColor));

				var ownerRow = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Children = { ownerPhoto, ownerNameLabel }
				};

				// The order of Children is the top-to-bottom display order.
				return new Frame
				{
					Padding = new Thickness(10),
					Margin = new Thickness(10, 5),
					Content = new StackLayout
					{
						Children =
						{
							carImage,
							carNameLabel,
							plateNumberLabel,
							rentalPeriodLabel,
							ownerRow,
							statusBadge
						}
					}
				};
			});
		}
	}
}
