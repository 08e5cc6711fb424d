/*
 * Shapes one notification for display. The title, text, time and type are set directly, and the
 * icon name and time text are worked out from Type and DateTime each time they are read.
 */
using System;
using PropertyChanged;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.ViewModel.General
{
    [AddINotifyPropertyChangedInterface]
    public class NotificationViewModel
    {
        public string Title { get; set; }

        public DateTime DateTime { get; set; }

        public string Desc { get; set; }

        /// <summary>
        /// Maps Type to an image resource name by checking each listed case in turn. Any type not
        /// listed, including later enum values, falls back to the rental request icon, so this
        /// never returns null.
        /// </summary>
        public string Icon
        {
            get
            {
                if (Type == NotificationType.RentalRequest)
                {
                    return "ic_rental_request";
                }
                if (Type == NotificationType.CarRegistrationSuccessful)
                {
                    return "ic_register_successful";
                }
                if (Type == NotificationType.CarRegistrationFail)
                {
                    return "ic_register_fail";
                }
                if (Type == NotificationType.CarDelivered)
                {
                    return "ic_car_delivered";
                }
                if (Type == NotificationType.CarPickup)
                {
                    return "ic_car_pickup";
                }
                if (Type == NotificationType.BookingSuccessfully)
                {
                    return "ic_booking_successful";
                }
                if (Type == NotificationType.BookingFailed)
                {
                    return "ic_booking_fail";
                }
                
                return "ic_rental_request";
            }
        }

        /// <summary>
        /// Recomputed from DateTime through Utils on every read and never cached, so the text can
        /// change between reads without DateTime being set again.
        /// </summary>
        public string DisplayDateTime
        {
            get
            {
                return Utils.SetDurationText(DateTime);
            }
        }


        public NotificationType Type { get; set; }
    }
}
