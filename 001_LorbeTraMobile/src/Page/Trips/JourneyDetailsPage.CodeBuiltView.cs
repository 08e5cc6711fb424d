/*
 * Builds the trip details screen in code as one scrolling column: the journey view from
 * CreateJourneyDetailsView above the trip summary. Apart from the fixed captions, every value,
 * command and visibility switch comes from string-path bindings resolved against the page's
 * binding context. Paths starting with TripViewModel or TripDetail reach into nested objects,
 * while BackCommand, RateExperienceCommand, PopImageCommand and IsCancelled are read directly from
 * the context.
 */
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class JourneyDetailsPage : ContentPage
    {
        /// <summary>
        /// The page is the journey view followed by the fee summary, in one scrolling column.
        /// </summary>
        private void InitializeComponent()
        {
            Content = new ScrollView
            {
                Content = new StackLayout { Children = { CreateJourneyDetailsView(), CreateTripSummary() } }
            };
        }

        /// <summary>
        /// Creates each control and wires its bindings, then stacks them in a fixed order. Binding
        /// paths are plain strings and are not checked at compile time, so a renamed property
        /// leaves its control empty instead of causing a build error.
        /// </summary>
        private View CreateJourneyDetailsView()
        {
            var backButton = new Button { Text = "Back" };
            // Through a bound command, the button's enabled state also follows the command's
            // CanExecute result.
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            var rateButton = new Button { Text = "Rate your experience" };
            // Hides the rate button once a review exists; while IsReviewMade is false, the trigger
            // does not apply and the button keeps its default visible state.
            var reviewMadeTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("TripDetail.IsReviewMade"),
                Value = true
            };
            // When IsReviewMade changes back to false, the trigger removes this setter and the
            // button shows again.
            reviewMadeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            rateButton.Triggers.Add(reviewMadeTrigger);
            rateButton.SetBinding(Button.CommandProperty, "RateExperienceCommand");

            var carImage = new Image { Aspect = Aspect.AspectFill };
            var carImageTap = new TapGestureRecognizer();
            // Both images use this one command, and the tapped image's URL is its parameter.
            carImageTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopImageCommand");
            // Binds the parameter to the same path as the image source below, so a tap passes the
            // URL of the image on screen.
            carImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TripViewModel.CarImageUrl");
            carImage.GestureRecognizers.Add(carImageTap);
            carImage.SetBinding(Image.SourceProperty, "TripViewModel.CarImageUrl");

            var carNameLabel = new Label();
            carNameLabel.SetBinding(Label.TextProperty, "TripViewModel.CarDisplayName");

            var plateNumberLabel = new Label();
            plateNumberLabel.SetBinding(Label.TextProperty, "TripViewModel.PlateNumber");

            var startTimeLabel = new Label();
            startTimeLabel.SetBinding(Label.TextProperty, "TripViewModel.StartTime");

            var endTimeLabel = new Label();
            endTimeLabel.SetBinding(Label.TextProperty, "TripViewModel.EndTime");

            var ownerImage = new Image { Aspect = Aspect.AspectFill };
            var ownerImageTap = new TapGestureRecognizer();
            ownerImageTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopImageCommand");
            // Uses the same pattern as the car image, with the owner photo URL as the parameter.
            ownerImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TripViewModel.OwnerPhotoUrl");
            ownerImage.GestureRecognizers.Add(ownerImageTap);
            ownerImage.SetBinding(Image.SourceProperty, "TripViewModel.OwnerPhotoUrl");

            var ownerNameLabel = new Label();
            ownerNameLabel.SetBinding(Label.TextProperty, "TripViewModel.OwnerName");

            var pickupMethodLabel = new Label();
            pickupMethodLabel.SetBinding(Label.TextProperty, "TripViewModel.DisplayPickupMethod");

            var deliveryAddressLabel = new Label();
            deliveryAddressLabel.SetBinding(Label.TextProperty, "TripViewModel.CarDeliveryAddress");

            var collectRemarksLabel = new Label();
            collectRemarksLabel.SetBinding(Label.TextProperty, "TripViewModel.CollectRemarks");

            var hostCollectRemarksLabel = new Label();
            hostCollectRemarksLabel.SetBinding(Label.TextProperty, "TripViewModel.HostCollectRemarks");

            var returnMethodLabel = new Label();
            returnMethodLabel.SetBinding(Label.TextProperty, "TripViewModel.DisplayReturnMethod");

            var returnAddressLabel = new Label();
            returnAddressLabel.SetBinding(Label.TextProperty, "TripViewModel.CarReturnAddress");

            var returnRemarksLabel = new Label();
            returnRemarksLabel.SetBinding(Label.TextProperty, "TripViewModel.ReturnRemarks");

            var hostReturnRemarksLabel = new Label();
            hostReturnRemarksLabel.SetBinding(Label.TextProperty, "TripViewModel.HostReturnRemarks");

            var cancelledLabel = new Label { Text = "Cancelled" };
            // IsCancelled is read from the root binding context, not from TripViewModel, and it
            // only controls visibility, since the text is fixed.
            cancelledLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCancelled");

            // The order of Children sets the top-to-bottom order on screen, from the Back button
            // down to the cancelled label.
            return new StackLayout
            {
                Children =
                {
                    backButton,
                    rateButton,
                    carImage,
                    carNameLabel,
                    plateNumberLabel,
                    startTimeLabel,
                    endTimeLabel,
                    ownerImage,
                    ownerNameLabel,
                    pickupMethodLabel,
                    deliveryAddressLabel,
                    collectRemarksLabel,
                    hostCollectRemarksLabel,
                    returnMethodLabel,
                    returnAddressLabel,
                    returnRemarksLabel,
                    hostReturnRemarksLabel,
                    cancelledLabel
                }
            };
        }
    }
}
