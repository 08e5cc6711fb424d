/*
 * Holds a from and to time pair for display, filled once in Init from an AllowTimeViewModel.
 * TimeFrom is stored in _time2 and TimeTo in _time. When Init receives any other data, both stay
 * at default(DateTime).
 */
using System;
using LorbeTra.Mobile.ViewModel.Bookings;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class HostAllowTimePageModel : BasePageModel
    {
        public DateTime TimeTo
        {
            get => _time;
            set
            {
                if (DateTime.Equals(_time, value))
                {
                    return;
                }
                _time = value;
                RaisePropertyChanged(nameof(TimeTo));
            }
        }

        public DateTime TimeFrom
        {
            get => _time2;
            set
            {
                if (DateTime.Equals(_time2, value))
                {
                    return;
                }
                _time2 = value;
                RaisePropertyChanged(nameof(TimeFrom));
            }
        }


        private DateTime _time;
        private DateTime _time2;

        public HostAllowTimePageModel()
        {
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is AllowTimeViewModel allowTimeModel)
            {
                // Each setter skips PropertyChanged when the value is unchanged, so assigning
                // equal times raises no event.
                this.TimeFrom = allowTimeModel.DateTimeFrom;
                this.TimeTo = allowTimeModel.DateTimeTo;
            }
        }
    }
}
