/*
 * Builds the booking date page in code, binding the calendar, date and time frames, pickers and
 * buttons by property name to the page model and turning calendar events into its commands.
 */
using Syncfusion.SfCalendar.XForms;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Bookings
{
    public partial class SelectBookingDatePage : ContentPage
    {
        private void InitializeComponent()
        {
            var backButton = new ImageButton();
            backButton.SetBinding(ImageButton.CommandProperty, nameof(SelectBookingDatePageModel.BackCommand));

            var clearButton = new Button { Text = AppResources.Clear };
            clearButton.SetBinding(BackgroundColorProperty, nameof(SelectBookingDatePageModel.ClearButtonColor));
            clearButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.ClearDateCommand));

            calendar = new SfCalendar();
            calendar.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.CalendarOpcacity));
            calendar.SetBinding(SfCalendar.SelectedRangeProperty, nameof(SelectBookingDatePageModel.SelectedRange));
            calendar.SetBinding(IsEnabledProperty, nameof(SelectBookingDatePageModel.IsDateAllSet));

            var dateChangedBehavior = new EventToCommandBehavior { EventName = "SelectionChanged" };
            dateChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.CalendarDateChangedCommand));
            calendar.Behaviors.Add(dateChangedBehavior);

            var cellTappedBehavior = new EventToCommandBehavior { EventName = "OnCalendarTapped" };
            cellTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.CalendarCellTappedCommand));
            calendar.Behaviors.Add(cellTappedBehavior);

            var monthChangedBehavior = new EventToCommandBehavior { EventName = "MonthChanged" };
            monthChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.ChangeMonthCommand));
            calendar.Behaviors.Add(monthChangedBehavior);

            var previousMonthButton = new Button { Text = "<" };
            previousMonthButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.PreviousMonthCommand));

            var selectedMonthLabel = new Label();
            selectedMonthLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplaySelectedMonth));

            var nextMonthButton = new Button { Text = ">" };
            nextMonthButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.NextMonthCommand));

            var monthViewSettings = new MonthViewSettings();
            monthViewSettings.SetBinding(MonthViewSettings.TodayBorderColorProperty, nameof(SelectBookingDatePageModel.TodayDateBorderColor));
            calendar.MonthViewSettings = monthViewSettings;

            var unavailableTimeSlotButton = new Button { Text = AppResources.BookedTime };
            unavailableTimeSlotButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.GoUnvailableTimeSlotPageCommand));

            var startDateFrame = new Frame();
            startDateFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.StartDateOpacity));
            var startDateLabel = new Label();
            startDateLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayStartDate));
            AddHideTrigger(startDateLabel, nameof(SelectBookingDatePageModel.DisplayStartDate), null);
            AddHideTrigger(startDateLabel, nameof(SelectBookingDatePageModel.DisplayStartDate), string.Empty);
            startDateFrame.Content = startDateLabel;

            var endDateFrame = new Frame();
            endDateFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.EndDateOpacity));
            var endDateLabel = new Label();
            endDateLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayEndDate));
            AddHideTrigger(endDateLabel, nameof(SelectBookingDatePageModel.DisplayEndDate), null);
            AddHideTrigger(endDateLabel, nameof(SelectBookingDatePageModel.DisplayEndDate), string.Empty);
            endDateFrame.Content = endDateLabel;

            var hostAllowedTimeButton = new Button { Text = AppResources.HostAllowedTime };
            hostAllowedTimeButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.GoHostAllowedTimePageCommand));

            var hostTimeFromLabel = new Label();
            hostTimeFromLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.HostSetTimeFrom));
            var hostTimeToLabel = new Label();
            hostTimeToLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.HostSetTimeTo));

            var startTimeFrame = new Frame();
            startTimeFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.StartTimeOpacity));
            var startTimeDateLabel = new Label();
            // This label is bound to DisplayStartDate, so the pickup-time frame shows the start-date
            // text next to the start time.
            startTimeDateLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayStartDate));
            var pickupTimeTap = new TapGestureRecognizer();
            pickupTimeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SelectBookingDatePageModel.PopPickupTimePicker));
            startTimeFrame.GestureRecognizers.Add(pickupTimeTap);
            var startTimeLabel = new Label();
            startTimeLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayStartTime));
            AddHideTrigger(startTimeLabel, nameof(SelectBookingDatePageModel.DisplayStartTime), null);
            startTimeFrame.Content = new StackLayout { Children = { new Label { Text = AppResources.PickupTime }, startTimeDateLabel, startTimeLabel } };

            var endTimeFrame = new Frame();
            endTimeFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.EndTimeOpacity));
            var dropOffTimeTap = new TapGestureRecognizer();
            dropOffTimeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SelectBookingDatePageModel.PopDropOffTimePicker));
            endTimeFrame.GestureRecognizers.Add(dropOffTimeTap);
            var endTimeLabel = new Label();
            endTimeLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayEndTime));
            AddHideTrigger(endTimeLabel, nameof(SelectBookingDatePageModel.DisplayEndTime), null);
            endTimeFrame.Content = new StackLayout { Children = { new Label { Text = AppResources.DropOffTime }, endTimeLabel } };

            // The two pickers are public members on the page so that code outside the constructor
            // can reach them. Their times are the page model's; leaving a picker shows the time
            // picked and checks it.
            PickupTimePicker = new TimePicker();
            PickupTimePicker.SetBinding(TimePicker.TimeProperty, nameof(SelectBookingDatePageModel.StartTime));
            PickupTimePicker.Unfocused += PickupTimePicker_Unfocused;
            DropOffTimePicker = new TimePicker();
            DropOffTimePicker.SetBinding(TimePicker.TimeProperty, nameof(SelectBookingDatePageModel.EndTime));
            DropOffTimePicker.Unfocused += DropOffTimePicker_Unfocused;

            var proceedButton = new Button { Text = AppResources.Proceed };
            proceedButton.SetBinding(IsEnabledProperty, nameof(SelectBookingDatePageModel.IsProceedEnabled));
            proceedButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.PopPageCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { backButton, clearButton } },
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { previousMonthButton, selectedMonthLabel, nextMonthButton } },
                        calendar,
                        unavailableTimeSlotButton,
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { startDateFrame, endDateFrame } },
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { hostTimeFromLabel, hostTimeToLabel } },
                        hostAllowedTimeButton,
                        startTimeFrame,
                        PickupTimePicker,
                        endTimeFrame,
                        DropOffTimePicker,
                        proceedButton
                    }
                }
            };
        }

        /// <summary>
        /// Hides the label while the bound property equals value; one DataTrigger matches a single
        /// value, so date labels get two triggers, for null and for empty text.
        /// </summary>
        private static void AddHideTrigger(Label label, string path, object value)
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            label.Triggers.Add(trigger);
        }
    }
}
