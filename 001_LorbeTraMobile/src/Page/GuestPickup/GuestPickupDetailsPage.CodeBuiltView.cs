/*
 * Builds the pickup details page in code, with every label, command and image bound by property
 * path to whatever BindingContext the page is given.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.GuestPickup;

namespace LorbeTra.Mobile.Page.GuestPickup
{
    public partial class GuestPickupDetailsPage : ContentPage
    {
        private Button btnShowQR;

        private void InitializeComponent()
        {
            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            var helpButton = new Button { Text = "Help" };
            helpButton.SetBinding(Button.CommandProperty, "ContactHelpCenterCommand");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { backButton, helpButton }
            };

            var pickupDateLabel = CreateBoundLabel("Rental.StartTime", "{0:dd MMM yyyy}");
            var pickupTimeLabel = CreateBoundLabel("Rental.StartTime", "{0:hh:mm tt}");
            var returnDateLabel = CreateBoundLabel("Rental.EndTime", "{0:dd MMM yyyy}");
            var returnTimeLabel = CreateBoundLabel("Rental.EndTime", "{0:hh:mm tt}");

            var pickupMethodLabel = CreateBoundLabel("Rental.DisplayPickupMethod");
            var deliveryAddressLabel = CreateBoundLabel("Rental.CarDeliveryAddress");
            var deliveryAddressRemarkLabel = CreateBoundLabel("Rental.CarDeliveryAddressRemark");
            var hostCollectRemarksLabel = CreateBoundLabel("Rental.HostCollectRemarks");

            var returnMethodLabel = CreateBoundLabel("Rental.DisplayReturnMethod");
            var returnAddressLabel = CreateBoundLabel("Rental.CarReturnAddress");
            var returnAddressRemarkLabel = CreateBoundLabel("Rental.CarReturnAddressRemark");
            var hostReturnRemarksLabel = CreateBoundLabel("Rental.HostReturnRemarks");

            var photoTap = new TapGestureRecognizer();
            photoTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopImageCommand");
            photoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Rental.CustomerPhotoUrl");

            var customerPhoto = new Image
            {
                HeightRequest = 60,
                WidthRequest = 60,
                Aspect = Aspect.AspectFill
            };
            customerPhoto.SetBinding(Image.SourceProperty, "Rental.CustomerPhotoUrl");
            customerPhoto.GestureRecognizers.Add(photoTap);

            var customerNameLabel = CreateBoundLabel("Rental.CustomerName");

            var callButton = new Button { Text = "Call" };
            callButton.SetBinding(Button.CommandProperty, "CallCommand");

            var customerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { customerPhoto, customerNameLabel, callButton }
            };

            this.btnShowQR = new Button { Text = "Show QR Code" };
            this.btnShowQR.SetBinding(Button.CommandProperty, "GoQRCodeCommand");

            this.Content = new StackLayout
            {
                Children =
                {
                    header,
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = new StackLayout
                        {
                            Padding = new Thickness(16),
                            Children =
                            {
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { pickupDateLabel, pickupTimeLabel }
                                },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { returnDateLabel, returnTimeLabel }
                                },
                                pickupMethodLabel,
                                deliveryAddressLabel,
                                deliveryAddressRemarkLabel,
                                hostCollectRemarksLabel,
                                returnMethodLabel,
                                returnAddressLabel,
                                returnAddressRemarkLabel,
                                hostReturnRemarksLabel,
                                customerRow
                            }
                        }
                    },
                    this.btnShowQR
                }
            };
        }

        /// <summary>
        /// With a null format the label shows the bound value as is; the rental times use one date
        /// format and one 12-hour time format.
        /// </summary>
        private static Label CreateBoundLabel(string path, string stringFormat = null)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path, stringFormat: stringFormat);
            return label;
        }
    }
}
