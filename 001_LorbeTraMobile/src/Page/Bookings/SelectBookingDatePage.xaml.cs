using Syncfusion.SfCalendar.XForms;
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Bookings
{
    public partial class SelectBookingDatePage : ContentPage
    {
        /// <summary>
        /// Every binding here names a SelectBookingDatePageModel member by nameof and gives no
        /// Source, so each one resolves against the page's BindingContext.
        /// </summary>
        public SelectBookingDatePage()
        {
            var backButton = new ImageButton();
            backButton.SetBinding(ImageButton.CommandProperty, nameof(SelectBookingDatePageModel.BackCommand));

            var clearButton = new Button();
            clearButton.SetBinding(BackgroundColorProperty, nameof(SelectBookingDatePageModel.ClearButtonColor));
            clearButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.ClearDateCommand));

            calendar = new SfCalendar();
            calendar.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.CalendarOpcacity));
            calendar.SetBinding(SfCalendar.SelectedRangeProperty, nameof(SelectBookingDatePageModel.SelectedRange));
            // While IsDateAllSet is false, the calendar is disabled and ignores taps.
            calendar.SetBinding(IsEnabledProperty, nameof(SelectBookingDatePageModel.IsDateAllSet));

            // EventName must match an event on SfCalendar by its exact name. The behavior finds
            // the event through reflection when it is attached, so a mistyped name only fails at
            // runtime.
            var dateChangedBehavior = new EventToCommandBehavior { EventName = "SelectionChanged" };
            dateChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.CalendarDateChangedCommand));
            calendar.Behaviors.Add(dateChangedBehavior);

            var cellTappedBehavior = new EventToCommandBehavior { EventName = "OnCalendarTapped" };
            cellTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.CalendarCellTappedCommand));
            calendar.Behaviors.Add(cellTappedBehavior);

            var monthChangedBehavior = new EventToCommandBehavior { EventName = "MonthChanged" };
            monthChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(SelectBookingDatePageModel.ChangeMonthCommand));
            calendar.Behaviors.Add(monthChangedBehavior);

            var previousMonthButton = new Button();
            previousMonthButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.PreviousMonthCommand));

            var selectedMonthLabel = new Label();
            selectedMonthLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplaySelectedMonth));

            var nextMonthButton = new Button();
            nextMonthButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.NextMonthCommand));

            // MonthViewSettings is created here, bound, and then assigned. Its bound
            // TodayBorderColor takes effect on this calendar only once the assignment below runs.
            var monthViewSettings = new MonthViewSettings();
            monthViewSettings.SetBinding(MonthViewSettings.TodayBorderColorProperty, nameof(SelectBookingDatePageModel.TodayDateBorderColor));
            calendar.MonthViewSettings = monthViewSettings;

            var unavailableTimeSlotButton = new Button();
            unavailableTimeSlotButton.SetBinding(Button.CommandProperty, nameof(SelectBookingDatePageModel.GoUnvailableTimeSlotPageCommand));

            var startDateFrame = new Frame();
            startDateFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.StartDateOpacity));
            var startDateLabel = new Label();
            startDateLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayStartDate));
            // Two triggers are needed because a DataTrigger matches a single value, and the label
            // should hide both when the text is null and when it is empty.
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

            var hostTimeFromLabel = new Label();
            hostTimeFromLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.HostSetTimeFrom));
            var hostTimeToLabel = new Label();
            hostTimeToLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.HostSetTimeTo));

            var startTimeFrame = new Frame();
            startTimeFrame.SetBinding(OpacityProperty, nameof(SelectBookingDatePageModel.StartTimeOpacity));
            var startTimeDateLabel = new Label();
            // This label is bound to DisplayEndDate, so the pickup-time frame shows the end-date
            // text next to the start time.
            startTimeDateLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayEndDate));
            // The tap recognizer sits on the frame, so a tap anywhere in the pickup-time area
            // fires PopPickupTimePicker.
            var pickupTimeTap = new TapGestureRecognizer();
            pickupTimeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SelectBookingDatePageModel.PopPickupTimePicker));
            startTimeFrame.GestureRecognizers.Add(pickupTimeTap);
            var startTimeLabel = new Label();
            startTimeLabel.SetBinding(Label.TextProperty, nameof(SelectBookingDatePageModel.DisplayStartTime));
            // Only null hides this label. An empty DisplayStartTime leaves it visible, unlike the
            // date labels.
            AddHideTrigger(startTimeLabel, nameof(SelectBookingDatePageModel.DisplayStartTime), null);
            startTimeFrame.Content = new StackLayout { Children = { startTimeDateLabel, startTimeLabel } };

            // The two pickers are public members on the page so that code outside the constructor
            // can reach them.
            PickupTimePicker = new TimePicker();
            DropOffTimePicker = new TimePicker();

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
                        startTimeFrame,
                        PickupTimePicker,
                        DropOffTimePicker
                    }
                }
            };
        }

        /// <summary>
        /// Adds a trigger that sets IsVisible to false while the bound value at path equals value.
        /// When the value changes to anything else, the trigger lifts and the label becomes visible
        /// again.
        /// </summary>
        private static void AddHideTrigger(Label label, string path, object value)
        {
            // Binding(path) has no Source, so it reads from the label's inherited BindingContext.
            // That makes the same helper work for any bound label on this page.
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
