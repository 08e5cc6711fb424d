// Stand-in for Syncfusion.SfCalendar.XForms.SfCalendar: a range-picking month calendar that keeps its dates and raises the events the app handles.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public class SfCalendar : View
    {
        public static readonly BindableProperty SelectedRangeProperty =
            BindableProperty.Create(nameof(SelectedRange), typeof(SelectionRange), typeof(SfCalendar), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfCalendar)bindable).OnSelectedRangeChanged());

        MonthViewSettings _monthViewSettings;

        // The first day of a range whose end has not been picked yet.
        DateTime? _rangeStart;

        bool _selecting;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<CalendarTappedEventArgs> OnCalendarTapped;

        public event EventHandler<MonthChangedEventArgs> MonthChanged;

        public DateTime MinDate { get; set; } = DateTime.MinValue;

        public DateTime MaxDate { get; set; } = DateTime.MaxValue;

        // The month on show.
        public DateTime DisplayDate { get; private set; } = DateTime.Today;

        public SelectionRange SelectedRange
        {
            get => (SelectionRange)GetValue(SelectedRangeProperty);
            set => SetValue(SelectedRangeProperty, value);
        }

        // The list is kept as given, so later changes to it change the days that cannot be picked.
        public IList<DateTime> BlackoutDates { get; set; }

        // The settings share the calendar's binding context, so their bindings resolve against it.
        public MonthViewSettings MonthViewSettings
        {
            get => _monthViewSettings;
            set
            {
                _monthViewSettings = value;
                if (value != null)
                {
                    SetInheritedBindingContext(value, BindingContext);
                }
            }
        }

        public void Forward()
        {
            var next = FirstOfMonth(DisplayDate).AddMonths(1);
            if (next > MaxDate)
            {
                return;
            }
            DisplayDate = next;
            MonthChanged?.Invoke(this, new MonthChangedEventArgs());
        }

        public void Backward()
        {
            var previous = FirstOfMonth(DisplayDate).AddMonths(-1);
            if (previous.AddMonths(1) <= MinDate.Date)
            {
                return;
            }
            DisplayDate = previous;
            MonthChanged?.Invoke(this, new MonthChangedEventArgs());
        }

        // Stands in for the user's touch on a date cell. A first touch starts a range, a touch on
        // another day completes it with every day in between, and a second touch on the start day
        // is reported only as a tap. Disabled calendars, days out of range and blackout days take
        // no touch.
        public void Select(DateTime date)
        {
            date = date.Date;
            if (!IsEnabled || date < MinDate.Date || date > MaxDate.Date
                || (BlackoutDates != null && BlackoutDates.Any(blackout => blackout.Date == date)))
            {
                return;
            }

            OnCalendarTapped?.Invoke(this, new CalendarTappedEventArgs(date));

            IList<DateTime> added;
            if (_rangeStart == null)
            {
                SetRange(date, date);
                _rangeStart = date;
                added = new List<DateTime> { date };
            }
            else if (_rangeStart.Value == date)
            {
                return;
            }
            else
            {
                var start = date < _rangeStart.Value ? date : _rangeStart.Value;
                var end = date < _rangeStart.Value ? _rangeStart.Value : date;
                SetRange(start, end);
                _rangeStart = null;
                added = new List<DateTime>();
                for (var day = start; day <= end; day = day.AddDays(1))
                {
                    added.Add(day);
                }
            }

            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(added));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (_monthViewSettings != null)
            {
                SetInheritedBindingContext(_monthViewSettings, BindingContext);
            }
        }

        void SetRange(DateTime start, DateTime end)
        {
            _selecting = true;
            SelectedRange = new SelectionRange { StartDate = start, EndDate = end };
            _selecting = false;
        }

        // A range set from outside (cleared or trimmed by the app) ends any range being picked.
        void OnSelectedRangeChanged()
        {
            if (!_selecting)
            {
                _rangeStart = null;
            }
        }

        static DateTime FirstOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
