using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>An owner's availability jobs for an approved car, from its managed listing: available times, blocked dates, pickup addresses.</summary>
    public class AvailabilityTests : BackendTest
    {
        /// <summary>The owner's approved car with its documents and photos, as the listing wizard and the back office left it.</summary>
        static Car OwnCar(ApiServer api, User owner, int id)
        {
            // Listed seeds location 9002 ("Car park 9002", state Kuala Lumpur) and the car
            // "Perodua Myvi 9002 2021". Here the car also gets one document and one cover photo.
            var car = Backend.Listed(api, owner, id, 3.1500, 101.6900);
            car.Documents.Add(new CarPhoto { Type = 1, Url = api.Address + "files/doc.jpg" });
            car.Photos.Add(new CarPhoto { Type = 12, Url = api.Address + "files/cover.jpg" });
            return car;
        }

        /// <summary>The owner's managed listing of the car, reached from the host dashboard.</summary>
        static string OpenListing(DeviceHost phone, User owner, Car car)
        {
            phone.SignIn(owner);
            // The dashboard lists the car as brand, model and year, so for car 9002 the tap text
            // is "Perodua Myvi 9002 2021". The same text is what the renters tap later.
            return phone.Do("tap SwitchCircle", "tap " + car.BrandName + " " + car.ModelName + " " + car.Year);
        }

        /// <summary>A blocked period's lines in the block list.</summary>
        static string Listed(DateTime start, DateTime end) => "- Label \" " + start.ToString("dd MMM") + "\"\n    - Label \"-\"\n    - Label \"" + end.ToString("dd MMM") + "\"";

        /// <summary>
        /// The calendar pick command takes ISO dates formatted in the invariant culture, so the
        /// command text is the same on any machine.
        /// </summary>
        static string Day(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        [Fact]
        public async Task AvailableDatesAndTimesAreStoredListedAndAreAllARenterCanChoose()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            // This is the 5th of next month, so the range picked below runs from the 5th to the
            // 12th.
            var from = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(4);
            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                OpenListing(phone, me, car);
                // No availability exists yet, so the list starts out empty.
                Assert.Contains("Empty data", phone.Do("tap AvailabilityButton"));
                phone.Do("tap Add availability", "tap By date range", "pick SfCalendar = " + Day(from), "pick SfCalendar = " + Day(from.AddDays(7)));
                // The times are picked in 24-hour form. The list below shows them in 12-hour form,
                // so 18:30 becomes 06:30 PM.
                phone.Do("tap RecurrenceCB", "tap Start time", "pick PickupTimePicker = 9:00", "tap End time", "pick DropOffTimePicker = 18:30");
                Assert.Contains("== page AddressListPage", phone.Do("tap AddressButton"));
                // Picking the seeded car park writes its address onto the address button.
                Assert.Contains("AddressButton Button \"Car park 9002\"", phone.Do("pick Car park 9002"));
                string list = phone.Do("tap Proceed");
                Assert.Contains("== page TimeListPage", list);
                Assert.Contains(from.ToString("dd MMM yyyy") + " 09:00 AM", list);
                Assert.Contains(from.AddDays(7).ToString("dd MMM yyyy") + " 06:30 PM", list);
                // The listed address is the location's address joined to its state name.
                Assert.Contains("Car park 9002, Kuala Lumpur", list);
            }
            // A date range leaves the car out of the by-day mode. The four values below hold the
            // picked days and times, each read in local time.
            Assert.False(car.IsActiveByDay);
            Assert.Equal(from, car.DateFrom.Value.ToLocalTime().Date);
            Assert.Equal(from.AddDays(7), car.DateTo.Value.ToLocalTime().Date);
            Assert.Equal(new TimeSpan(9, 0, 0), car.TimeFrom.Value.ToLocalTime().TimeOfDay);
            Assert.Equal(new TimeSpan(18, 30, 0), car.TimeTo.Value.ToLocalTime().TimeOfDay);
            Assert.Equal(9002, car.LocationId);

            // NewPhone gives a new storage directory, so the renter's phone shares no saved
            // session with the owner's.
            var renter = Backend.Registered(api, "60111111111");
            await using var second = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            second.SignIn(renter);
            Assert.Contains("== page CarDetailsPage", second.Do("tap Perodua Myvi 9002 2021"));
            string dates = second.Do("tap Select dates");
            Assert.Contains("== page SelectBookingDatePage", dates);
            // The renter's date page shows the owner's time window as times with seconds.
            Assert.Contains(" 09:00:00\"", dates);
            Assert.Contains(" 18:30:00\"", dates);
            // Only the days of the range can be touched.
            var outside = Enumerable.Range(1, DateTime.DaysInMonth(from.Year, from.Month)).Where(d => d < 5 || d > 12);
            // The range lies in next month, so the calendar is moved on one month first.
            string month = second.Do("tap >");
            // Every day outside the 5th to the 12th is blacked out. For a 30-day month that is "1
            // 2 3 4 13 14 … 30".
            Assert.Contains("SfCalendar \"" + from.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + "\" blackout [" + string.Join(" ", outside) + "]", month);
            // Picking the 4th, a blacked-out day, leaves the screen exactly as it was.
            Assert.Equal(month, second.Do("pick SfCalendar = " + Day(from.AddDays(-1))));
            Assert.Contains("Label \"" + from.ToString("dd MMM") + "\"", second.Do("pick SfCalendar = " + Day(from)));
        }

        [Fact]
        public async Task BlockedDatesAreListedCanBeRemovedAndARenterCannotChooseThem()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            // The car is made available from today until 90 days ahead. That covers all of next
            // month, so only blocked days there are closed to the renter.
            car.DateFrom = car.TimeFrom = DateTime.Today.AddHours(8);
            car.DateTo = car.TimeTo = DateTime.Today.AddDays(90).AddHours(20);
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                OpenListing(phone, me, car);
                Assert.Contains("Empty data", phone.Do("tap BlockButton"));
                // AddDays(9) and AddDays(11) from the 1st give a block from the 10th to the 12th.
                // The second block covers the 20th and 21st.
                phone.Do("tap Update block days", "pick SfCalendar = " + Day(month.AddDays(9)), "pick SfCalendar = " + Day(month.AddDays(11)));
                Assert.Contains("== page BlockTimeListPage", phone.Do("tap Proceed"));
                phone.Do("tap Update block days", "pick SfCalendar = " + Day(month.AddDays(19)), "pick SfCalendar = " + Day(month.AddDays(20)));
                string list = phone.Do("tap Proceed");
                Assert.Contains(Listed(month.AddDays(9), month.AddDays(11)), list);
                Assert.Contains(Listed(month.AddDays(19), month.AddDays(20)), list);
                // Each Proceed stores one block.
                Assert.Equal(2, car.Blocks.Count);
                // "#2" taps the second cross, which belongs to the 20th–21st block, and a
                // confirmation is asked for first.
                Assert.Contains("Sure delete block date", phone.Do("tap ic_cross #2"));
                string after = phone.Do("tap Confirm");
                Assert.DoesNotContain("item 2", after);
                Assert.Contains(Listed(month.AddDays(9), month.AddDays(11)), after);
            }
            var block = Assert.Single(car.Blocks);
            // The block that remains starts at local midnight on the 10th.
            Assert.Equal(month.AddDays(9), block.StartDate.ToLocalTime());

            var renter = Backend.Registered(api, "60111111111");
            await using var second = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            second.SignIn(renter);
            string dates = second.Do("tap Perodua Myvi 9002 2021", "tap Select dates", "tap >");
            // Only the remaining block's days, the 10th to the 12th, are blacked out. The deleted
            // 20th–21st are open again.
            Assert.Contains("SfCalendar \"" + month.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + "\" blackout [10 11 12]", dates);
            // Picking the 11th changes nothing.
            Assert.Equal(dates, second.Do("pick SfCalendar = " + Day(month.AddDays(10))));
        }

        [Fact]
        public async Task AnAddressIsAddedWithTheGeocodersCoordinatesEditedAndChosenForARange()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            var from = DateTime.Today.AddDays(2);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenListing(phone, me, car);
            // The address button is tapped after the range is picked and ActiveCB is ticked.
            phone.Do("tap AvailabilityButton", "tap Add availability", "tap By date range", "pick SfCalendar = " + Day(from), "pick SfCalendar = " + Day(from.AddDays(3)), "tap ActiveCB", "tap AddressButton");
            // DefaultCB marks the new address as the default, which the list then labels "Default
            // address".
            phone.Do("tap Add new address", "type Address1Field = 1 Jalan Ampang", "type Address2Field = Tingkat 3", "type CityField = Kuala Lumpur", "type PostCodeField = 50450", "tap StateButton", "tap Kuala Lumpur", "tap DefaultCB");
            string list = phone.Do("tap Save");
            Assert.Contains("== page AddressListPage", list);
            // The list shows the first and second address lines joined by a space.
            Assert.Contains("- Label \"Default address\"\n      - Label \"1 Jalan Ampang Tingkat 3\"", list);
            var added = api.State.Locations.Single(l => l.AddressOne == "1 Jalan Ampang");
            // The geocoder placed it in the state named.
            Assert.Equal((3.1390, 101.6869), (added.Latitude.Value, added.Longitude.Value));
            // The location belongs to the signed-in owner.
            Assert.Equal(me.Username, added.Username);

            // In edit mode, tapping an address opens it prefilled, including the state that was
            // chosen.
            string edit = phone.Do("tap Edit", "tap 1 Jalan Ampang");
            Assert.Contains("Label \"Edit address\"", edit);
            Assert.Contains("StateButton Button \"Kuala Lumpur\"", edit);
            Assert.Contains("1 Jalan Ampang Tingkat 5", phone.Do("type Address2Field = Tingkat 5", "tap StateButton", "tap Selangor", "tap Save"));
            var edited = api.State.Locations.Single(l => l.Id == added.Id);
            // Selangor is stored with StateId 12. The seeded car park uses 14 for Kuala Lumpur.
            Assert.Equal(("Tingkat 5", 12), (edited.AddressTwo, edited.StateId.Value));
            // The coordinates differ from those of the first save, so the edited address was
            // placed again under its new state.
            Assert.Equal((3.0738, 101.5183), (edited.Latitude.Value, edited.Longitude.Value));

            // Edit mode must be left before tapping an address picks it for the range.
            Assert.Contains("AddressButton Button \"1 Jalan Ampang Tingkat 5\"", phone.Do("tap Exit edit mode", "pick 1 Jalan Ampang"));
            // After Proceed the address is shown with its postcode, city and state, joined by
            // commas.
            Assert.Contains("1 Jalan Ampang Tingkat 5, 50450, Kuala Lumpur, Selangor", phone.Do("tap Proceed"));
            // The car's pickup location becomes the new address.
            Assert.Equal(added.Id, car.LocationId);
        }

        [Fact]
        public async Task ByDaysOfTheWeekOnlyThoseDaysAreOfferedAndNoDatesCanBeBlocked()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                OpenListing(phone, me, car);
                // Monday and Wednesday are ticked.
                phone.Do("tap AvailabilityButton", "tap Add availability", "tap By days of week", "tap Monday", "tap Wednesday", "tap RecurrenceCB");
                // This mode uses its own pickers (StartTimePicker, EndTimePicker) and its own
                // "Delivery address" button, unlike the range mode.
                phone.Do("tap Start time", "pick StartTimePicker = 8:00", "tap End time", "pick EndTimePicker = 20:00", "tap Delivery address", "pick Car park 9002");
                string list = phone.Do("tap Save");
                Assert.Contains("== page TimeListPage", list);
                // The days appear abbreviated and comma-joined above the 12-hour times.
                Assert.Contains("- Label \"Mon,Wed\"\n  - Label \"08:00 AM\"\n  - Label \"-\"\n  - Label \"08:00 PM\"", list);
                // Blocking dates is refused while the car is set by days of the week.
                Assert.Contains("need to set the availability by date range", phone.Do("tap Back", "tap BlockButton"));
            }
            Assert.True(car.IsActiveByDay);
            // The days are stored as DayOfWeek numbers, Sunday being 0, so Monday and Wednesday
            // give 1 and 3.
            Assert.Equal(new[] { 1, 3 }, car.DayOfWeeks);
            Assert.Equal(new TimeSpan(8, 0, 0), car.RecurringTimeFrom.Value.ToLocalTime().TimeOfDay);
            Assert.Equal(new TimeSpan(20, 0, 0), car.RecurringTimeTo.Value.ToLocalTime().TimeOfDay);
            Assert.Empty(car.Blocks);

            var renter = Backend.Registered(api, "60111111111");
            await using var second = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            second.SignIn(renter);
            // Without "tap >" the renter's calendar shows the current month.
            string dates = second.Do("tap Perodua Myvi 9002 2021", "tap Select dates");
            Assert.Contains(" 08:00:00\"", dates);
            Assert.Contains(" 20:00:00\"", dates);
            var today = DateTime.Today;
            // Every day of this month that is not a Monday or Wednesday is blacked out, past days
            // included.
            var closed = Enumerable.Range(1, DateTime.DaysInMonth(today.Year, today.Month)).Where(d => new DateTime(today.Year, today.Month, d).DayOfWeek is not (DayOfWeek.Monday or DayOfWeek.Wednesday));
            Assert.Contains("blackout [" + string.Join(" ", closed) + "]", dates);
        }

        [Fact]
        public async Task ARangeEndingBeforeItStartsIsRefusedAndACarWithBlockedDatesTakesNoWeekdays()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            // A range from today to 30 days ahead is seeded. A one-day block follows on day 5,
            // whose end of 23.99 hours falls just before midnight.
            car.DateFrom = car.TimeFrom = DateTime.Today.AddHours(8);
            car.DateTo = car.TimeTo = DateTime.Today.AddDays(30).AddHours(20);
            var blocked = DateTime.Today.AddDays(5);
            car.Blocks.Add(new Block { Id = 501, StartDate = blocked, EndDate = blocked, StartTime = blocked, EndTime = blocked.AddHours(23.99) });
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenListing(phone, me, car);
            // With a block present, the by-days choice is refused with an alert.
            Assert.Contains("The Block Date is set, Week Day setup is not allowed.", phone.Do("tap AvailabilityButton", "tap Add availability", "tap By days of week"));

            var day = DateTime.Today.AddDays(2);
            // "answer Ok" closes the alert. The range then starts and ends on the same day, so
            // only the times can make it invalid.
            phone.Do("answer Ok", "tap Add availability", "tap By date range", "pick SfCalendar = " + Day(day), "pick SfCalendar = " + Day(day), "tap RecurrenceCB");
            // An end of 22:00 before a start of 23:30 on the same day is the case the page must
            // refuse.
            string times = phone.Do("tap Start time", "pick PickupTimePicker = 23:30", "tap End time", "pick DropOffTimePicker = 22:00", "tap AddressButton", "pick Car park 9002");
            Assert.Contains("- Label \"11:30 PM\"", times);
            Assert.Contains("- Label \"10:00 PM\"", times);
            string refused = phone.Do("tap Proceed");
            // Proceed shows the error instead of saving.
            Assert.Contains("End time must greater than Start Time", refused);
            // The seeded range is left as it was.
            Assert.Equal(DateTime.Today.AddDays(30).AddHours(20), car.TimeTo);
            // Calls is the backend's log, so the save endpoint was never reached.
            Assert.DoesNotContain("UpdateCarRentalAvailability", Calls);
        }

        [Fact]
        public async Task TheRentersBookingRequirementsAddAndChooseDeliveryAddressesTheSameWay()
        {
            var owner = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, owner, 9002);
            car.DateFrom = car.TimeFrom = DateTime.Today.AddHours(8);
            car.DateTo = car.TimeTo = DateTime.Today.AddDays(30).AddHours(20);
            var renter = Backend.Registered(api, "60111111111");
            // The renter's profile is filled in ahead: details submitted, verified, and a licence
            // that expires in two years.
            renter.IsPersonalDetailsSubmitted = true;
            renter.IsVerified = true;
            renter.LicenseExpiryDate = DateTime.UtcNow.AddYears(2);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(renter);
            var day = DateTime.Today.AddDays(3);
            phone.Do("tap Perodua Myvi 9002 2021", "tap Select dates", "pick SfCalendar = " + Day(day), "pick SfCalendar = " + Day(day.AddDays(1)));
            // Each time picker is tapped by its current label, 00:00, and set to the wanted time.
            phone.Do("tap Pickup time", "pick 00:00 = 10:00", "tap Drop off time", "pick 00:00 = 18:00", "tap Proceed");
            Assert.Contains("== page BookingRequirementPage", phone.Do("tap Continue"));

            // The renter has no saved addresses yet.
            Assert.Contains("AddressLV CollectionView (0 items)", phone.Do("tap Select a delivery address"));
            phone.Do("tap Add new address", "type Address1Field = 8 Jalan Bukit", "type Address2Field = Blok B", "type CityField = Kuala Lumpur", "type PostCodeField = 50200", "tap StateButton", "tap Kuala Lumpur");
            Assert.Contains("- Label \"8 Jalan Bukit Blok B\"", phone.Do("tap Save"));
            // The new address is owned by the renter. It gets the same Kuala Lumpur coordinates as
            // the owner's address did.
            var added = api.State.Locations.Single(l => l.Username == renter.Username);
            Assert.Equal((3.1390, 101.6869), (added.Latitude.Value, added.Longitude.Value));

            // The first pick fills the delivery section. That section lies before "Car return
            // method" in the dump.
            string pickup = phone.Do("pick 8 Jalan Bukit");
            Assert.Contains("== page BookingRequirementPage", pickup);
            Assert.Contains("Label \"8 Jalan Bukit Blok B\"", pickup.Substring(0, pickup.IndexOf("Car return method")));
            // Opening the list again and picking fills the return section, after "Car return
            // method".
            string both = phone.Do("tap Select a delivery address", "pick 8 Jalan Bukit");
            Assert.Contains("Label \"8 Jalan Bukit Blok B\"", both.Substring(both.IndexOf("Car return method")));
        }

        [Fact]
        public async Task ABlockRunningIntoABlockedDayEndsTheDayBefore()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            // A one-day block exists six days ahead, and no range is set on the car.
            var blocked = DateTime.Today.AddDays(6);
            car.Blocks.Add(new Block { Id = 501, StartDate = blocked, EndDate = blocked, StartTime = blocked, EndTime = blocked.AddHours(23.99) });
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenListing(phone, me, car);
            Assert.Contains(Listed(blocked, blocked), phone.Do("tap BlockButton"));
            // The picked days run from two days before the blocked day to two days after it, so
            // they straddle it.
            string picked = phone.Do("tap Update block days", "pick SfCalendar = " + Day(blocked.AddDays(-2)), "pick SfCalendar = " + Day(blocked.AddDays(2)));
            Assert.Contains("StartDateLabel Label \"" + blocked.AddDays(-2).ToString("dd MMM") + "\"", picked);
            // The end is cut back to the day before the block. If the block is on the 16th,
            // 14th–18th becomes 14th–15th.
            Assert.Contains("EndDateLabel Label \"" + blocked.AddDays(-1).ToString("dd MMM") + "\"", picked);
            Assert.Contains(Listed(blocked.AddDays(-2), blocked.AddDays(-1)), phone.Do("tap Proceed"));
            // The stored end time is 23:59 on that earlier day.
            Assert.Equal(blocked.AddDays(-1).AddHours(23).AddMinutes(59), car.Blocks.Single(b => b.Id != 501).EndTime.ToLocalTime());
        }

        [Fact]
        public async Task AnAddressNeedsEveryFieldAndAState()
        {
            var me = Backend.Registered(api, "60123456789");
            var car = OwnCar(api, me, 9002);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            OpenListing(phone, me, car);
            // The address form is opened from a range entry without picking any dates.
            phone.Do("tap AvailabilityButton", "tap Add availability", "tap By date range", "tap AddressButton", "tap Add new address");
            // Every field except the second address line is filled, and a state is chosen.
            string missing = phone.Do("type Address1Field = 1 Jalan Ampang", "type CityField = Kuala Lumpur", "type PostCodeField = 50450", "tap StateButton", "tap Kuala Lumpur", "tap Save");
            // The save is refused: the form stays open and shows the message.
            Assert.Contains("== page AddAddressPage", missing);
            Assert.Contains("Label \"Fillin required field\"", missing);
            // Typing the missing field clears the message.
            Assert.DoesNotContain("Fillin required field", phone.Do("type Address2Field = Tingkat 3"));
            // A new form is filled in full, but this time no state is chosen.
            string noState = phone.Do("back", "tap Add new address", "type Address1Field = 1 Jalan Ampang", "type Address2Field = Tingkat 3", "type CityField = Kuala Lumpur", "type PostCodeField = 50450", "tap Save");
            Assert.Contains("Label \"Fillin required field\"", noState);
            // Only the seeded car park exists, and no geocode call was logged, so neither refused
            // form reached the backend.
            Assert.Single(api.State.Locations);
            Assert.DoesNotContain("geocode", Calls);
        }
    }
}
