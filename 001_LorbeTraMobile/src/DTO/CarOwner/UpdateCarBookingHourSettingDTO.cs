/*
 * Carries the daily and rush-hour booking flags for one car and user; it has no hourly flag.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class UpdateCarBookingHourSettingDTO
    {
        public int CarId { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
        public string Username { get; set; }
    }
}
