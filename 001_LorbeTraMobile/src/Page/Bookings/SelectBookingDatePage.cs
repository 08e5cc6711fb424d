/*
 * Code-behind for a booking page where the user picks dates on a calendar and sets pickup and
 * drop-off times. When either time picker loses focus, its time becomes 12-hour display text on
 * the bound page model. A time on today's date that is already past is moved to the current
 * minute. A same-day drop-off that is not after pickup is set to one hour after pickup. The model
 * then re-checks whether the user can proceed. All handlers act only when BindingContext is a
 * SelectBookingDatePageModel.
 */
using System;
using System.CodeDom.Compiler;
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Page\\Bookings\\SelectBookingDatePage.xaml")]
    public partial class SelectBookingDatePage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Public copies of the XAML-generated private controls, assigned in the constructor once
        /// InitializeComponent has created them.
        /// </summary>
        public Syncfusion.SfCalendar.XForms.SfCalendar _calendar;
        public TimePicker _pickupTimePicker;
        public TimePicker _dropOffTimePicker;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Syncfusion.SfCalendar.XForms.SfCalendar calendar;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.TimePicker PickupTimePicker;

        [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.TimePicker DropOffTimePicker;

        public SelectBookingDatePage()
        {
            // Must run first, because it creates the calendar and pickers that the following lines
            // copy and configure.
            InitializeComponent();
            _calendar = calendar;
            _pickupTimePicker = PickupTimePicker;
            _dropOffTimePicker = DropOffTimePicker;
            // The selectable range spans three months either side of the moment the page is
            // constructed, not when it is shown.
            _calendar.MaxDate = DateTime.Now.AddMonths(3);
            _calendar.MinDate = DateTime.Now.AddMonths(-3);
        }

        private async void DropOffTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (BindingContext is SelectBookingDatePageModel model)
            {
                var time = _dropOffTimePicker.Time;
                // Adding the picker's TimeSpan to today only serves formatting, so 14:30 becomes
                // "02:30 PM".
                DateTime dateTime = DateTime.Today.Add(time);
                model.DisplayEndTime = dateTime.ToString("hh:mm tt");
                // Exact equality with today's midnight, so this matches only when EndDate carries
                // no time-of-day part.
                if (model.EndDate == DateTime.Now.Date)
                    if (model.EndTime < DateTime.Now.TimeOfDay)
                        AdjustInvalidEndTime();
                // Equal times on the same day count as invalid, so 10:00 to 10:00 is pushed to
                // 11:00.
                if (model.StartDate.Date == model.EndDate.Date && model.EndTime <= model.StartTime)
                    AdjustEndTime(model.StartTime, model.EndTime);
                // Runs after any adjustment, so the check sees the corrected times.
                model.CheckCanProceed();
            }
        }

        private async void PickupTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (BindingContext is SelectBookingDatePageModel model)
            {
                var time = _pickupTimePicker.Time;
                DateTime dateTime = DateTime.Today.Add(time);
                model.DisplayStartTime = dateTime.ToString("hh:mm tt");
                // Mirrors the drop-off handler, but clamps the start time and still re-checks
                // end-after-start ordering.
                if (model.StartDate == DateTime.Now.Date)
                    if (model.StartTime < DateTime.Now.TimeOfDay)
                        AdjustInvalidStartTime();
                if (model.StartDate.Date == model.EndDate.Date && model.EndTime <= model.StartTime)
                    AdjustEndTime(model.StartTime, model.EndTime);
                model.CheckCanProceed();
            }
        }

        private void AdjustInvalidEndTime()
        {
            if (BindingContext is SelectBookingDatePageModel model)
            {
                // The date comes from the display text, parsed with the current culture, while the
                // time is the current clock with seconds zeroed.
                var originalDate = Convert.ToDateTime(model.DisplayEndDate);
                var dateTime = new DateTime(originalDate.Year, originalDate.Month, originalDate.Day, DateTime.Now.Hour,
                    DateTime.Now.Minute, 0);

                model.EndTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                model.DisplayEndTime = dateTime.ToString("hh:mm tt");
            }
        }

        private void AdjustInvalidStartTime()
        {
            if (BindingContext is SelectBookingDatePageModel model)
            {
                // Same clamping as for the end time, applied to the start date and time.
                var originalDate = Convert.ToDateTime(model.DisplayStartDate);
                var dateTime = new DateTime(originalDate.Year, originalDate.Month, originalDate.Day, DateTime.Now.Hour,
                    DateTime.Now.Minute, 0);

                model.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
                model.DisplayStartTime = dateTime.ToString("hh:mm tt");
            }
        }

        private void AdjustEndTime(TimeSpan startTime, TimeSpan endTime)
        {
            // Any exception, such as a display date that fails to parse, is caught and discarded
            // before EndTime is written, so the end time stays unchanged.
            try
            {
                // DateTime.Today.TimeOfDay is always zero, so this skips only when both times are
                // midnight.
                if (startTime == DateTime.Today.TimeOfDay)
                    if (endTime == DateTime.Today.TimeOfDay)
                        return;

                // From 23:00 onward, one hour later would be hour 24, which the DateTime and
                // TimeSpan here cannot take as a same-day time, so the end time is left alone.
                if (startTime.Hours >= 23)
                    return;

                if (BindingContext is SelectBookingDatePageModel model)
                {
                    var originalDate = Convert.ToDateTime(model.DisplayEndDate);
                    // A start of 09:15 gives an end of 10:15, shown as "10:15 AM" on the drop-off
                    // date.
                    var dateTime = new DateTime(originalDate.Year, originalDate.Month, originalDate.Day,
                        startTime.Hours + 1, startTime.Minutes, 0);

                    model.EndTime = new TimeSpan(startTime.Hours + 1, startTime.Minutes, 0);
                    model.DisplayEndTime = dateTime.ToString("hh:mm tt");
                }
            }
            catch (Exception exception)
            {
            }
        }
    }
}
