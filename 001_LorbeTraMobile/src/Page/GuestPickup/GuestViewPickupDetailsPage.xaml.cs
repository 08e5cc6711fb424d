using LorbeTra.Mobile.PageModel.GuestPickup;
using Xamarin.Forms;
using Map = Xamarin.Forms.GoogleMaps.Map;

namespace LorbeTra.Mobile.Page.GuestPickup {
	public partial class GuestViewPickupDetailsPage : ContentPage {
		private Map map;
		public Map _map;

		public GuestViewPickupDetailsPage() {
			InitializeComponent();
			// Copies the map only after InitializeComponent creates it; assigned earlier, _map
			// would stay null.
			_map = map;
		}

		/// <summary>
		/// Bindings use GuestViewPickupDetailsPageModel member names, so they resolve only when
		/// that model is the BindingContext.
		/// </summary>
		private void InitializeComponent() {
			var backButton = new ImageButton { Source = "ic_black_back" };
			backButton.SetBinding(ImageButton.CommandProperty, nameof(GuestViewPickupDetailsPageModel.BackCommand));

			var helpCenterButton = new ImageButton { Source = "ic_whatsapp" };
			helpCenterButton.SetBinding(ImageButton.CommandProperty, nameof(GuestViewPickupDetailsPageModel.ContactHelpCenterCommand));

			var startDateLabel = new Label();
			startDateLabel.SetBinding(Label.TextProperty, "Rental.StartTime");
			var startTimeLabel = new Label();
			startTimeLabel.SetBinding(Label.TextProperty, "Rental.StartTime");

			var endDateLabel = new Label();
			endDateLabel.SetBinding(Label.TextProperty, "Rental.EndTime");
			var endTimeLabel = new Label();
			endTimeLabel.SetBinding(Label.TextProperty, "Rental.EndTime");

			var pickupMethodLabel = new Label();
			pickupMethodLabel.SetBinding(Label.TextProperty, "Rental.DisplayPickupMethod");

			var deliveryRemarkLabel = new Label();
			deliveryRemarkLabel.SetBinding(Label.TextProperty, "Rental.CarDeliveryAddressRemark");

			var hostRemarksLabel = new Label();
			hostRemarksLabel.SetBinding(Label.TextProperty, "Rental.HostCollectRemarks");

			map = new Map { HeightRequest = 200 };
			var mapTap = new TapGestureRecognizer();
			mapTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuestViewPickupDetailsPageModel.ClickMapCommand));
			var mapArea = new StackLayout();
			mapArea.GestureRecognizers.Add(mapTap);

			var deliveryAddressLabel = new Label();
			deliveryAddressLabel.SetBinding(Label.TextProperty, "Rental.CarDeliveryAddress");

			mapArea.Children.Add(map);
			mapArea.Children.Add(deliveryAddressLabel);

			var dasherPhoto = new Image { WidthRequest = 60, HeightRequest = 60 };
			var photoTap = new TapGestureRecognizer();
			photoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuestViewPickupDetailsPageModel.PopImageCommand));
			photoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Rental.DasherPhotoUrl");
			dasherPhoto.GestureRecognizers.Add(photoTap);
			dasherPhoto.SetBinding(Image.SourceProperty, "Rental.DasherPhotoUrl");

			var dasherNameLabel = new Label();
			dasherNameLabel.SetBinding(Label.TextProperty, "Rental.DasherName");

			var callButton = new ImageButton { Source = "ic_green_phone" };
			callButton.SetBinding(ImageButton.CommandProperty, nameof(GuestViewPickupDetailsPageModel.CallCommand));

			var qrCodeButton = new Button { Text = LorbeTra.Mobile.Resources.Language.AppResources.ScanQRCode };
			qrCodeButton.SetBinding(Button.CommandProperty, nameof(GuestViewPickupDetailsPageModel.GoQRCodeCommand));

			var header = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = { backButton, helpCenterButton }
			};

			var dasherRow = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = { dasherPhoto, dasherNameLabel, callButton }
			};

			Content = new StackLayout {
				Children = {
					header,
					new ScrollView {
						Content = new StackLayout {
							Children = {
								startDateLabel,
								startTimeLabel,
								endDateLabel,
								endTimeLabel,
								pickupMethodLabel,
								deliveryRemarkLabel,
								hostRemarksLabel,
								mapArea,
								dasherRow
							}
						}
					},
					qrCodeButton
				}
			};
		}
	}
}
