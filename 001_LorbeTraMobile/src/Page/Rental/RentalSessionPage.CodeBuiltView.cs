/*
 * Builds the rental session screen in code rather than XAML. The constructor calls
 * InitializeComponent, which sets Content from BuildSessionContent, then copies the arrow image
 * into a second field and records an App Center analytics event. BuildSessionContent creates each
 * control and wires its text, images, visibility and commands through string binding paths. It
 * then stacks the header, status, Proceed button, guest, driver and car sections inside a
 * ScrollView. No BindingContext is assigned here, so the bindings stay unresolved until one is
 * set, and a misspelled path simply shows nothing instead of failing to build.
 */
using LorbeTra.Mobile.PageModel.Rental;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class RentalSessionPage : ContentPage
    {
        /// <summary>
        /// Set only inside BuildSessionContent, so it stays null until InitializeComponent has run.
        /// It holds the tappable arrow at the bottom of the car section.
        /// </summary>
        private Image downArrow;

        public RentalSessionPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates downArrow; assigning earlier would
            // store null.
            _downArrow = downArrow;

            // Runs once per constructed page, after the content tree exists.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(EventConstants.RENTAL_SESSION_PAGE);
        }

        /// <summary>
        /// Each call replaces Content with a freshly built tree, which discards every earlier
        /// control and points downArrow at a new image.
        /// </summary>
        private void InitializeComponent()
        {
            Content = BuildSessionContent();
        }

        /// <summary>
        /// The sections appear top to bottom in the order of the final Children list, not the order
        /// in which they are created here.
        /// </summary>
        private View BuildSessionContent()
        {
            // Header
            var backButton = new ImageButton
            {
                Source = "ic_back",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start
            };
            // The path resolves against the BindingContext the button inherits from the page.
            // Until a context exposing BackCommand is set, tapping does nothing.
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");

            var helpCenterButton = new Button
            {
                Text = "Help Center",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End
            };
            helpCenterButton.SetBinding(Button.CommandProperty, "ContactHelpCenterCommand");

            // With no row or column definitions, both buttons share the single cell. Their Start
            // and End horizontal options push them to opposite edges.
            var header = new Grid();
            header.Children.Add(backButton);
            header.Children.Add(helpCenterButton);

            // Session status
            var sessionEndedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsSessionEnded"),
                Value = true
            };
            // While IsSessionEnded is true, the countdown label is hidden. When it turns false,
            // the trigger withdraws its setter and the label's visibility returns to its previous
            // value.
            sessionEndedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });

            var remainingTimeLabel = new Label
            {
                FontSize = 28,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            remainingTimeLabel.Triggers.Add(sessionEndedTrigger);
            remainingTimeLabel.SetBinding(Label.TextProperty, "RemainingTime");

            var statusDescLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            statusDescLabel.SetBinding(Label.TextProperty, "RentalStatusDesc");

            var statusTitleLabel = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            statusTitleLabel.SetBinding(Label.TextProperty, "RentalStatusTitle");

            var statusImage = new Image
            {
                HeightRequest = 120,
                HorizontalOptions = LayoutOptions.Center
            };
            statusImage.SetBinding(Image.SourceProperty, "RentalStatusImage");

            var statusSection = new StackLayout
            {
                Spacing = 8,
                Children = { statusImage, statusTitleLabel, statusDescLabel, remainingTimeLabel }
            };

            // Proceed
            var proceedButton = new Button { Text = "Proceed" };
            // Visibility and enablement come from separate properties: the button appears once the
            // session has ended but can remain disabled until IsEnableProceed is true.
            proceedButton.SetBinding(VisualElement.IsVisibleProperty, "IsSessionEnded");
            proceedButton.SetBinding(VisualElement.IsEnabledProperty, "IsEnableProceed");
            // The command can only be triggered while IsEnableProceed keeps the button enabled.
            proceedButton.SetBinding(Button.CommandProperty, "ProceedScanQRCommand");

            // Guest
            var guestPhotoTap = new TapGestureRecognizer();
            // A gesture recognizer receives the binding context of the view it is attached to, so
            // both paths resolve against the page's view model. The command parameter is the same
            // URL the image displays.
            guestPhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopGuestCommand");
            guestPhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Rental.CustomerPhotoUrl");

            var guestPhoto = new Image
            {
                WidthRequest = 48,
                HeightRequest = 48,
                Aspect = Aspect.AspectFill
            };
            guestPhoto.GestureRecognizers.Add(guestPhotoTap);
            guestPhoto.SetBinding(Image.SourceProperty, "Rental.CustomerPhotoUrl");

            var guestNameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            guestNameLabel.SetBinding(Label.TextProperty, "Rental.CustomerName");

            var callGuestButton = new ImageButton
            {
                Source = "ic_call",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center
            };
            callGuestButton.SetBinding(ImageButton.CommandProperty, "CallCustomerCommand");

            var guestSection = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { guestPhoto, guestNameLabel, callGuestButton }
            };

            // Driver
            var dasherTitleLabel = new Label { FontAttributes = FontAttributes.Bold };
            // Shows the driver name as the section title. The name label in the row below is bound
            // to the same Rental.DasherName path, so both show identical text.
            dasherTitleLabel.SetBinding(Label.TextProperty, "Rental.DasherName");

            var dasherPhotoTap = new TapGestureRecognizer();
            dasherPhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopDasherCommand");
            dasherPhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Rental.DasherPhotoUrl");

            var dasherPhoto = new Image
            {
                WidthRequest = 48,
                HeightRequest = 48,
                Aspect = Aspect.AspectFill
            };
            dasherPhoto.GestureRecognizers.Add(dasherPhotoTap);
            dasherPhoto.SetBinding(Image.SourceProperty, "Rental.DasherPhotoUrl");

            var dasherNameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            dasherNameLabel.SetBinding(Label.TextProperty, "Rental.DasherName");

            var callDasherButton = new ImageButton
            {
                Source = "ic_call",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center
            };
            // Bound to CallCommand, whereas the guest row's call button uses CallCustomerCommand.
            callDasherButton.SetBinding(ImageButton.CommandProperty, "CallCommand");

            var dasherSection = new StackLayout
            {
                Children =
                {
                    dasherTitleLabel,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { dasherPhoto, dasherNameLabel, callDasherButton }
                    }
                }
            };
            // Binding the outer stack hides the title and the photo row together whenever
            // IsDasherDelivery is false.
            dasherSection.SetBinding(VisualElement.IsVisibleProperty, "IsDasherDelivery");

            // Car
            var carImageTap = new TapGestureRecognizer();
            // Follows the same pattern as the photos: a tap passes the car image URL to
            // PopImageCommand.
            carImageTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopImageCommand");
            carImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Rental.CarImageUrl");

            var carImage = new Image
            {
                HeightRequest = 80,
                Aspect = Aspect.AspectFit
            };
            carImage.GestureRecognizers.Add(carImageTap);
            carImage.SetBinding(Image.SourceProperty, "Rental.CarImageUrl");

            var carNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            carNameLabel.SetBinding(Label.TextProperty, "Rental.CarDisplayName");

            var plateNumberLabel = new Label();
            plateNumberLabel.SetBinding(Label.TextProperty, "Rental.PlateNumber");

            // Assigned to the field rather than a local, so the constructor can copy it after
            // InitializeComponent returns. Its tap runs HideShowMoreDetailsCommand with no command
            // parameter.
            downArrow = new Image
            {
                Source = "ic_down_arrow",
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Center
            };
            var downArrowTap = new TapGestureRecognizer();
            downArrowTap.SetBinding(TapGestureRecognizer.CommandProperty, "HideShowMoreDetailsCommand");
            downArrow.GestureRecognizers.Add(downArrowTap);

            var carSection = new StackLayout
            {
                Children = { carImage, carNameLabel, plateNumberLabel, downArrow }
            };

            // The ScrollView keeps all six sections reachable when they are taller than the
            // screen. Padding and spacing of 16 separate them.
            return new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(16),
                    Spacing = 16,
                    Children = { header, statusSection, proceedButton, guestSection, dasherSection, carSection }
                }
            };
        }
    }
}
