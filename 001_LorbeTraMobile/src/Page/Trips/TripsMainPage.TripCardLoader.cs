/*
 * Builds in code the view tree for one trip card: a header row with the car photo, the car name
 * beside a plate-number badge, and the rental period, followed by a detail row with the owner's
 * photo, a name and a status pill. Every data value comes from a binding path string, such as
 * "CarImageUrl" or "TripStatus", which is resolved against the BindingContext the card ends up
 * with. Shared styling comes from the page's Resources, so the "PrimaryBackgroundColor" and
 * "ShadowCake" keys must exist with matching types, or the casts fail when the card is built.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
	public partial class TripsMainPage : ContentPage
	{
		/// <summary>
		/// View Data template of list item
		/// </summary>
		/// <returns></returns>
		public object LoadDataTemplate()
		{
			#pragma warning disable
			// The outer padding of 10 on the page background leaves a gap around each card.
			StackLayout rootLayout = new StackLayout
			{
				Padding = 10,
				BackgroundColor = (Color)Resources["PrimaryBackgroundColor"]
			};

			// The color channels are about 250/255 each, giving the card a near-white fill under
			// the shared shadow style.
			PancakeView cardView = new PancakeView
			{
				Style = (Style)Resources["ShadowCake"],
				CornerRadius = 2,
				BackgroundColor = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1.0)
			};

			StackLayout cardLayout = new StackLayout();

			Grid grid = new Grid
			{
				BackgroundColor = (Color)Resources["PrimaryBackgroundColor"]
			};

			// This is a fixed 60x60 thumbnail, and the grid inside it shows the page background
			// wherever the image does not cover.
			PancakeView containerView = new PancakeView
			{
				CornerRadius = 4,
				HeightRequest = 60,
				WidthRequest = 60,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Resources["ShadowCake"]
			};

			// AspectFill crops the photo to fill the square, and DownsampleToViewSize has
			// FFImageLoading decode it at view size instead of full resolution.
			CachedImage imageSource = new CachedImage
			{
				Aspect = Aspect.AspectFill,
				DownsampleToViewSize = true
			};
			imageSource.SetBinding(CachedImage.SourceProperty, "CarImageUrl");


			grid.Children.Add(imageSource);


			containerView.Content = grid;
			
			// This row holds the thumbnail on the left, and the text column is appended after it
			// further down.
			StackLayout stackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.White,
				Padding = 15,
				Children = { containerView }
			};
			
			StackLayout innerLayout = new StackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			// This horizontal row places the car name and the plate badge side by side, 5 apart.
			StackLayout stackLayout1 = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5 };
			Label carDisplayName = new Label
			{
				FontSize = 15,
				FontAttributes = FontAttributes.Bold,
				FontFamily = "LightPoppins",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
			};
			carDisplayName.SetBinding(Label.TextProperty, "CarDisplayName");
			stackLayout1.Children.Add(carDisplayName);
			Label plateNumber = new Label
			{
				FontSize = 12,
				FontFamily = "RegularPoppins",
				TextColor = Color.White
			};
			plateNumber.SetBinding(Label.TextProperty, "PlateNumber");
			// The plate number is drawn as white text on a rounded black badge.
			var innerView = new PancakeView()
			{
				CornerRadius = 5,
				BackgroundColor = Color.Black,
				Padding = new Thickness(5, 2),
				Content = plateNumber

			};
			stackLayout1.Children.Add(innerView);
			innerLayout.Children.Add(stackLayout1);
			
			// The channels of about 136/255 give a mid grey, and the top margin of 8 separates the
			// period from the name row.
			Label carRentalPeriod = new Label
			{
				FontSize = 13,
				FontFamily = "LightPoppins",
				Margin = new Thickness(0, 8, 0, 0),
				TextColor = new Color(0.5333333611488342, 0.5333333611488342, 0.5333333611488342, 1.0),
			};
			carRentalPeriod.SetBinding(Label.TextProperty, "CarRentalPeriod");
			innerLayout.Children.Add(carRentalPeriod);
			stackLayout.Children.Add(innerLayout);
			cardLayout.Children.Add(stackLayout);
			
			// The owner photo and the status pill each size to their content, and the Star middle
			// column gives the name whatever width is left between them.
			Grid detailGrid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) } },
				Padding = new Thickness(15, 10),
			};


			// A corner radius of 20 on a 40x40 view gives a circular avatar.
			PancakeView ownerView = new PancakeView()
			{
				CornerRadius = 20,
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)Resources["ShadowCake"]
			};

			Grid ownerGrid = new Grid
			{
				BackgroundColor = (Color)Resources["PrimaryBackgroundColor"]
			};

			CachedImage ownerImageSource = new CachedImage
			{
				Aspect = Aspect.AspectFill,
				DownsampleToViewSize = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			ownerImageSource.SetBinding(CachedImage.SourceProperty, "OwnerPhotoUrl");

			ownerGrid.Children.Add(ownerImageSource);


			ownerView.Content = ownerGrid;

			// With no column set, the avatar falls into column 0.
			detailGrid.Children.Add(ownerView);


			Label nameLabel = new Label
			{
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				FontFamily = "RegularPoppins",
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(10, 0, 0, 0)
			};

			nameLabel.SetBinding(Label.TextProperty, "NameDisplay");
			Grid.SetColumn(nameLabel, 1);
			detailGrid.Children.Add(nameLabel);
			Label statusLabel = new Label
			{
				FontSize = 12,
				FontFamily = "RegularPoppins",
				Margin = new Thickness(10, 4),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			// Both the status text and its color come from the item, so each status can be styled
			// without changing this layout.
			statusLabel.SetBinding(Label.TextProperty, "TripStatus");
			statusLabel.SetBinding(Label.TextColorProperty, "TripStatusTextColor");
			// The corner radius of 13 with no shadow draws a flat pill, and its fill is bound
			// separately to TripStatusColor.
			var frame = new Frame
			{
				Padding = 0,
				CornerRadius = 13,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HasShadow = false,
				Content = statusLabel

			};
			Grid.SetColumn(frame, 2);
			frame.SetBinding(Frame.BackgroundColorProperty, "TripStatusColor");
			detailGrid.Children.Add(frame);
			cardLayout.Children.Add(detailGrid);

			cardView.Content = cardLayout;
			rootLayout.Children.Add(cardView);

			// The root is returned as object, with all bindings already attached.
			return rootLayout;

		}

	}
}
