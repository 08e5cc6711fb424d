/*
 * Code-behind for a page where a user picks a date and pickup and drop-off times. Focus-loss
 * handlers write 12-hour display strings into the bound AddDateRangePageModel, move the end time
 * to one hour after the start when it does not follow it, and have the model re-check whether the
 * user can proceed. The two checkboxes clear each other when checked.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDateRangePage : ContentPage
    {
        public Syncfusion.SfCalendar.XForms.SfCalendar _calendar;

        public TimePicker _pickupTimePicker;

        public TimePicker _dropOffTimePicker;

        public AddDateRangePage()
        {
            InitializeComponent();
            _calendar = this.calendar;
            _pickupTimePicker = this.PickupTimePicker;
            _dropOffTimePicker = this.DropOffTimePicker;
            // Dates before today cannot be selected.
            _calendar.MinDate = DateTime.Today;
        }

        private async void DropOffTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            var model = this.BindingContext as LorbeTra.Mobile.PageModel.CarAvailability.AddDateRangePageModel;

            if (model != null)
            {
                var timeOfDay = DropOffTimePicker.Time;
                // Today's midnight plus the picker's TimeSpan gives a DateTime only for
                // formatting, e.g. 14:30 becomes "02:30 PM".
                var date = DateTime.Today + timeOfDay;
                var displayTime = date.ToString("hh:mm tt");
                model.DisplayEndTime = displayTime;
                // The check reads the model's StartTime and EndTime, not the picker value; an end
                // equal to or before the start triggers the adjustment.
                if (model.EndTime <= model.StartTime)
                {
                    AdjustEndTime(model.StartTime, model.EndTime);
                }
                model.CheckCanProceed();

            }
        }

        private async void PickupTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            var model = this.BindingContext as LorbeTra.Mobile.PageModel.CarAvailability.AddDateRangePageModel;

            if (model != null)
            {
                var timeOfDay = PickupTimePicker.Time;
                var date = DateTime.Today + timeOfDay;
                var displayTime = date.ToString("hh:mm tt");
                model.DisplayStartTime = displayTime;
                if (model.EndTime <= model.StartTime)
                {
                    AdjustEndTime(model.StartTime, model.EndTime);
                }
                model.CheckCanProceed();
            }
        }

        private void ActiveWholeDay_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Checking this box clears the recurrence box; unchecking it leaves the other box
            // alone.
            if (ActiveCB.IsChecked)
            {
                RecurrenceCB.IsChecked = false;
            }

            var model = this.BindingContext as LorbeTra.Mobile.PageModel.CarAvailability.AddDateRangePageModel;

            if (model != null)
            {
                model.CheckCanProceed();
            }
        }

        private void Recurrence_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (RecurrenceCB.IsChecked)
            {
                ActiveCB.IsChecked = false;
            }
        }

        private void AdjustEndTime(TimeSpan startTime, TimeSpan endTime)
        {
            try
            {
                // DateTime.Today.TimeOfDay is always midnight, so this skips the adjustment when
                // both times are 00:00.
                if (startTime == DateTime.Today.TimeOfDay && endTime == DateTime.Today.TimeOfDay)
                    return;

                var model = this.BindingContext as LorbeTra.Mobile.PageModel.CarAvailability.AddDateRangePageModel;
                if (model != null)
                {
                    // Parsing uses the current culture; any exception from here on is swallowed by
                    // the empty catch, leaving the end time as it was.
                    var date = Convert.ToDateTime(model.DisplayEndDate);
                    // The new end is one hour after the start, keeping its minutes: a 09:15 start
                    // gives 10:15, shown as "10:15 AM".
                    DateTime time = new DateTime(date.Year, date.Month, date.Day, startTime.Hours + 1, startTime.Minutes, 0);

                    model.EndTime = new TimeSpan(startTime.Hours + 1, startTime.Minutes, 0);
                    model.DisplayEndTime = time.ToString("hh:mm tt");
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
