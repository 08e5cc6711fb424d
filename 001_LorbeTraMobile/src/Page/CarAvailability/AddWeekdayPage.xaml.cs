/*
 * Code-behind for a weekday availability form that pushes picker and check box changes into the
 * bound AddWeekdayPageModel. When a time picker loses focus, its time is shown as a 12-hour string
 * unless that would put start after end. Each handler then calls CheckCanProceed so the model
 * re-evaluates.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.CarAvailability;
namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddWeekdayPage : ContentPage
    {
        public TimePicker _startTimePicker;
        public TimePicker _endTimePicker;
        public AddWeekdayPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named XAML elements are null until it
            // runs.
            _startTimePicker = StartTimePicker;
            _endTimePicker = EndTimePicker;

        }

        private void StartTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            var pageModel = BindingContext as AddWeekdayPageModel;
            if (pageModel != null)
            {
                TimeSpan time = StartTimePicker.Time;
                // A zero end time counts as unset, so any start is accepted; with end 09:00,
                // picking 10:00 returns early and leaves the display text unchanged.
                if (pageModel.EndTime != new TimeSpan() && StartTimePicker.Time > pageModel.EndTime)
                {
                    return;
                }
                // Adding the time to today's date lets DateTime formatting apply, e.g. 14:30
                // becomes "02:30 PM".
                var timeToProceed = DateTime.Today + StartTimePicker.Time;
                var startTimeToDisplay = timeToProceed.ToString("hh:mm tt");
                pageModel.DisplayStartTime = startTimeToDisplay;
                pageModel.CheckCanProceed();
            }
        }

        private void EndTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            var pageModel = BindingContext as AddWeekdayPageModel;
            if (pageModel != null)
            {
                TimeSpan time = EndTimePicker.Time;
                // Mirrors the start check: an end earlier than a non-zero start is ignored.
                if (EndTimePicker.Time < pageModel.StartTime && pageModel.StartTime != new TimeSpan())
                {
                    return;
                }
                var timeToProceed = DateTime.Today + EndTimePicker.Time;
                var endTimeToDisplay = timeToProceed.ToString("hh:mm tt");
                pageModel.DisplayEndTime = endTimeToDisplay;
                pageModel.CheckCanProceed();
            }
        }

        private void ActiveWholeDay_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (ActiveCB.IsChecked)
            {
                // Clearing the other box raises its CheckedChanged handler as well, so the two
                // boxes stay mutually exclusive.
                RecurrenceCB.IsChecked = false;
            }
            var pageModel = BindingContext as AddWeekdayPageModel;
            if (pageModel != null)
            {
                pageModel.CheckCanProceed();
            }
        }

        private void Recurrence_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (RecurrenceCB.IsChecked)
            {
                ActiveCB.IsChecked = false;
            }
            (BindingContext as AddWeekdayPageModel)?.CheckCanProceed();
        }
    }
}
