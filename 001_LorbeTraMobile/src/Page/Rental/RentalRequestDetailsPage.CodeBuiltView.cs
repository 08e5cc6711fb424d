/*
 * Builds the rental request details screen in code as a vertical stack whose controls take their
 * text, visibility and commands from the binding context the returned view inherits. Three remark
 * editors show only while IsOngoing is true. Accept and reject buttons invoke commands, and the
 * start and end times are always shown. A nested stack, visible only when IsCompleted is true,
 * holds the trip's mileage and fee figures and a report button.
 */
namespace LorbeTra.Mobile.Page.Rental
{
	using Xamarin.Forms;

	public partial class RentalRequestDetailsPage : ContentPage
	{
		private View CreateRentalRequestDetailsView()
		{
			var returnRemarksEditor = new Editor();
			// TwoWay means text typed here is written back to Rental.ReturnRemarks on the bound
			// object.
			returnRemarksEditor.SetBinding(Editor.TextProperty, "Rental.ReturnRemarks", BindingMode.TwoWay);
			returnRemarksEditor.SetBinding(VisualElement.IsVisibleProperty, "IsOngoing");

			var rentalHostReturnRemarksEditor = new Editor();
			rentalHostReturnRemarksEditor.SetBinding(Editor.TextProperty, "Rental.HostReturnRemarks", BindingMode.TwoWay);
			rentalHostReturnRemarksEditor.SetBinding(VisualElement.IsVisibleProperty, "IsOngoing");

			var hostReturnRemarksEditor = new Editor();
			// This path has no Rental prefix, so this editor writes to a different property than
			// the one above.
			hostReturnRemarksEditor.SetBinding(Editor.TextProperty, "HostReturnRemarks", BindingMode.TwoWay);
			hostReturnRemarksEditor.SetBinding(VisualElement.IsVisibleProperty, "IsOngoing");

			var acceptButton = new Button { Text = "Accept" };
			// No IsEnabled binding is set, so the button's enabled state follows the command's
			// CanExecute.
			acceptButton.SetBinding(Button.CommandProperty, "AcceptCommand");

			var rejectButton = new Button { Text = "Reject" };
			rejectButton.SetBinding(Button.CommandProperty, "RejectCommand");

			var completedView = new StackLayout();
			// Hiding this stack also hides every child added to it below.
			completedView.SetBinding(VisualElement.IsVisibleProperty, "IsCompleted");

			var startTimeLabel = new Label();
			startTimeLabel.SetBinding(Label.TextProperty, "Rental.StartTime");

			var endTimeLabel = new Label();
			endTimeLabel.SetBinding(Label.TextProperty, "Rental.EndTime");

			var mileageTravelledLabel = new Label();
			mileageTravelledLabel.SetBinding(Label.TextProperty, "TripDetail.MileageTravelled");

			var ownerEarningLabel = new Label();
			ownerEarningLabel.SetBinding(Label.TextProperty, "TripDetail.OwnerEarning");

			var entryFeeLabel = new Label();
			entryFeeLabel.SetBinding(Label.TextProperty, "TripDetail.EntryFee");

			var travelFeeLabel = new Label();
			travelFeeLabel.SetBinding(Label.TextProperty, "TripDetail.TravelFee");

			var deliveryFeeLabel = new Label();
			deliveryFeeLabel.SetBinding(Label.TextProperty, "TripDetail.DeliveryFee");

			var timeExtensionFeeLabel = new Label();
			timeExtensionFeeLabel.SetBinding(Label.TextProperty, "TripDetail.TimeExtensionFee");

			var reportButton = new Button { Text = "Report" };
			reportButton.SetBinding(Button.CommandProperty, "MakeReportCommand");
			// The report button is enabled only while IsValidToReport is true.
			reportButton.SetBinding(VisualElement.IsEnabledProperty, "IsValidToReport");

			completedView.Children.Add(mileageTravelledLabel);
			completedView.Children.Add(ownerEarningLabel);
			completedView.Children.Add(entryFeeLabel);
			completedView.Children.Add(travelFeeLabel);
			completedView.Children.Add(deliveryFeeLabel);
			completedView.Children.Add(timeExtensionFeeLabel);
			completedView.Children.Add(reportButton);

			// Child order here sets the top-to-bottom order on screen.
			return new StackLayout
			{
				Children =
				{
					returnRemarksEditor,
					rentalHostReturnRemarksEditor,
					hostReturnRemarksEditor,
					acceptButton,
					rejectButton,
					startTimeLabel,
					endTimeLabel,
					completedView
				}
			};
		}
	}
}
