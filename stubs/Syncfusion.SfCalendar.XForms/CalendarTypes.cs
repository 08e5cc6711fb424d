// Stand-in for the range, month settings and event arguments of Syncfusion.SfCalendar.XForms that the app names.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public class SelectionRange
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    public class MonthViewSettings : BindableObject
    {
        public static readonly BindableProperty TodayBorderColorProperty =
            BindableProperty.Create(nameof(TodayBorderColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public Color TodayBorderColor
        {
            get => (Color)GetValue(TodayBorderColorProperty);
            set => SetValue(TodayBorderColorProperty, value);
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<DateTime> dateAdded)
        {
            DateAdded = dateAdded;
        }

        // The days the selection gained.
        public IList<DateTime> DateAdded { get; }
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        public CalendarTappedEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
    }
}
