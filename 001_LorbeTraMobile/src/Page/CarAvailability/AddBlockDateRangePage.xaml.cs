/*
 * Code-behind for a page that blocks a date range. It stores the XAML-named calendar in a public
 * field and limits that calendar to today onward. AdjustEndTime sets the page model's end time to
 * one hour after a given start time.
 */
using System;
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBlockDateRangePage : ContentPage
    {
        public Syncfusion.SfCalendar.XForms.SfCalendar _calendar;
        public TimePicker _pickupTimePicker;
        public TimePicker _dropOffTimePicker;
        public AddBlockDateRangePage()
        {
            InitializeComponent();
            _calendar = calendar;
            // Today at midnight is the earliest selectable date, so past days cannot be chosen.
            _calendar.MinDate = DateTime.Today;
        }
        void AdjustEndTime(TimeSpan startTime, TimeSpan endTime)
        {
            try
            {
                // DateTime.Today.TimeOfDay is always 00:00, so this returns early only when both
                // times are midnight.
                if (startTime == DateTime.Today.TimeOfDay)
                {
                    if (endTime == DateTime.Today.TimeOfDay)
                        return;
                }
                if (BindingContext is AddBlockDateRangePageModel addBlockDateRangePage)
                {
                    // The date part comes from the model's display string, and the hour is taken
                    // from the start time plus one. For example, a start of 14:30 gives 03:30 PM.
                    // A start at 23:xx makes hour 24, so the constructor throws, the empty catch
                    // swallows it, and the model is left unchanged. An unparsable DisplayEndDate
                    // is swallowed the same way.
                    var enddate = Convert.ToDateTime(addBlockDateRangePage.DisplayEndDate);
                    var result = new DateTime(enddate.Year, enddate.Month, enddate.Day, startTime.Hours + 1, startTime.Minutes, 0);
                    addBlockDateRangePage.EndTime = new TimeSpan(startTime.Hours + 1, startTime.Minutes, 0);
                    addBlockDateRangePage.DisplayEndTime = result.ToString("hh:mm tt");
                }
            }
            catch (Exception) { }
        }
    }
}
