/*
 * Drives the app end to end through a simulated phone (DeviceHost) against the ApiServer that
 * BackendTest starts for each test. Each test first seeds api.State directly with these helpers
 * and the ones in Backend. It then signs in, sends action lines through Do, and asserts on the
 * screen text that comes back. Finally it checks api.State for what the backend recorded: rentals,
 * payments, credit, notifications and redeemed vouchers. AtRequirements and ChooseDates fix the
 * booking at day+2 10:00 to day+3 18:00, and the price assertions in several tests depend on that
 * 32-hour span. Every phone is disposed through await using before the test ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>A verified renter books an owner's car: dates, requirements, summary and payment, vouchers.</summary>
    public class BookingTests : BackendTest
    {
        /// <summary>A registered user whose identity check was approved, with a valid licence.</summary>
        static User Verified(ApiServer api, string phone)
        {
            // Registered already gives a phone-verified user with the shared password. The lines
            // below add what the booking gates check: submitted personal details, an approved
            // check, and a licence that has not expired.
            var user = Backend.Registered(api, phone);
            user.IsPersonalDetailsSubmitted = true;
            user.IsVerified = true;
            // The expired-licence case in the gate test overrides this with yesterday, so the
            // licence date is what separates the two cases.
            user.LicenseExpiryDate = DateTime.UtcNow.AddYears(2);
            return user;
        }

        /// <summary>The owner's listed car with its photos, open from yesterday for 20 days, 08:00 to 20:00.</summary>
        static Car Available(ApiServer api)
        {
            // The owner is a fresh registered user. Listed names the car from brand, "Myvi " + id
            // and year, which is where the tapped text "Perodua Myvi 9001 2021" in every test
            // comes from.
            var car = Backend.Listed(api, Backend.Registered(api, "60198887777"), 9001, 3.1400, 101.6870);
            // The bytes are kept in the server's files map, and the photo URL points at the same
            // server's files/cover.jpg, so the app fetches the cover from the test backend.
            api.State.Files["cover.jpg"] = new byte[] { 1, 2, 3 };
            car.Photos.Add(new CarPhoto { Type = 12, Url = api.Address + "files/cover.jpg" });
            // For example, with today as 10 Jan, the window runs from 9 Jan to 30 Jan. TimeFrom
            // becomes 9 Jan 08:00 and TimeTo 30 Jan 20:00, and the hours page shows only their
            // time of day, 08:00 AM and 08:00 PM.
            car.DateFrom = DateTime.Today.AddDays(-1);
            car.DateTo = DateTime.Today.AddDays(20);
            car.TimeFrom = car.DateFrom.Value.AddHours(8);
            car.TimeTo = car.DateTo.Value.AddHours(20);
            return car;
        }

        /// <summary>The day that many days from today, as the calendar takes it.</summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

        /// <summary>A caption and its amount on the payment page.</summary>
        static string Row(string caption, string amount) => "Label \"" + caption + "\"\n- Label \"" + amount + "\"";

        /// <summary>Opens the car's details and its date page, and picks the days and the times.</summary>
        static string ChooseDates(DeviceHost phone, int from, int to, string pickup, string dropOff)
        {
            // The first calendar pick is the start day and the second the end day; picking the
            // same day twice gives a one-day range. "TimePicker" is the pickup time and "#2" the
            // drop-off time. The returned screen is whatever Proceed leads to: the car details on
            // success, or a popup on refusal.
            return phone.Do("pick SfCalendar = " + Day(from), "pick SfCalendar = " + Day(to), "pick TimePicker = " + pickup, "pick TimePicker #2 = " + dropOff, "tap Proceed");
        }

        /// <summary>A verified renter with a saved address, signed in, at the requirements of the car's booking tomorrow-but-one 10:00 to the day after 18:00.</summary>
        static async Task<DeviceHost> AtRequirements(ApiServer api, User me)
        {
            // This saved address belongs to the renter, and it is the "1 Jalan Ampang" entry the
            // delivery test picks for both directions.
            api.State.Locations.Add(new Location { Id = 7001, Latitude = 3.15, Longitude = 101.70, Address = "1 Jalan Ampang", AddressOne = "1 Jalan Ampang", CityName = "Kuala Lumpur", PostalCode = 50450, StateId = 14, StateName = "Kuala Lumpur", Username = me.Username });
            // NewPhone gives an unused storage directory, so the phone starts with no stored
            // session and lands on onboarding, where SignIn expects it.
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap Perodua Myvi 9001 2021", "tap Select dates");
            // After Proceed the phone is back on CarDetailsPage, so callers still tap Continue to
            // reach BookingRequirementPage. The span from day+2 10:00 to day+3 18:00 is 32 hours.
            ChooseDates(phone, 2, 3, "10:00", "18:00");
            return phone;
        }

        [Fact]
        public async Task ChosenDatesComeBackToTheCarDetailsAfterTheOwnersSlotsAndHoursAreShown()
        {
            var car = Available(api);
            // Booked with status 1 puts another renter's accepted booking tomorrow from 10:00 to
            // 15:00, which is what the booked-time page lists.
            Backend.Booked(api, car, Backend.Registered(api, "60111111111"), 9101, 1);
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // Before any date is chosen, the details page shows the unset placeholder, which later
            // asserts check is gone.
            string details = phone.Do("tap Perodua Myvi 9001 2021");
            Assert.Contains("== page CarDetailsPage", details);
            Assert.Contains("Label \"Pickup date not set\"", details);
            Assert.Contains("== page SelectBookingDatePage", phone.Do("tap Select dates"));

            // Booked starts the slot at tomorrow 10:00 and adds 5 hours, which gives the 10:00 AM
            // and 03:00 PM labels.
            string booked = phone.Do("tap Booked time");
            Assert.Contains("== page UnavailableTimeSlotPage", booked);
            Assert.Contains("Label \"" + DateTime.Today.AddDays(1).ToString("dd MMM") + "\"", booked);
            Assert.Contains("Label \"10:00 AM\"", booked);
            Assert.Contains("Label \"03:00 PM\"", booked);
            // "back" returns to the date page first. The hours shown come from Available's
            // TimeFrom and TimeTo.
            string hours = phone.Do("back", "tap Host allowed time");
            Assert.Contains("Label \"08:00 AM\"", hours);
            Assert.Contains("Label \"08:00 PM\"", hours);

            // The pickup time stands beside the pickup date, not the drop-off date.
            string chosen = phone.Do("back", "pick SfCalendar = " + Day(2), "pick SfCalendar = " + Day(3));
            // The two-space indent is part of the match, so this checks that the date sits nested
            // directly under the "Pickup time" caption in the screen tree.
            Assert.Contains("  - Label \"Pickup time\"\n  - Label \"" + DateTime.Today.AddDays(2).ToString("dd MMM") + "\"", chosen);
            string back = phone.Do("pick TimePicker = 10:00", "pick TimePicker #2 = 18:00", "tap Proceed");
            Assert.Contains("== page CarDetailsPage", back);
            // The details page formats the pickup as "dd MMM yyyy HH:mm", unlike the short "dd
            // MMM" on the date page.
            Assert.Contains("Label \"" + DateTime.Today.AddDays(2).ToString("dd MMM yyyy") + " 10:00\"", back);
            Assert.Contains("Label \"Drop-off date set\"", back);
            Assert.DoesNotContain("Pickup date not set", back);
        }

        [Fact]
        public async Task DatesAndTimesThePickerRefusesShowTheirMessageAndAreNotTaken()
        {
            var car = Available(api);
            // The block covers day+5 from midnight to the next midnight, so the whole day is
            // unavailable.
            car.Blocks.Add(new Block { Id = 1, StartDate = DateTime.Today.AddDays(5), EndDate = DateTime.Today.AddDays(5), StartTime = DateTime.Today.AddDays(5), EndTime = DateTime.Today.AddDays(6) });
            Backend.Booked(api, car, Backend.Registered(api, "60111111111"), 9101, 1);
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap Perodua Myvi 9001 2021", "tap Select dates");

            // The owner's blocked day takes no touch.
            string blocked = phone.Do("pick SfCalendar = " + Day(5));
            // The blocked day is not taken as a pick, so its date label never appears. With no
            // range chosen, Proceed then fails the end-after-start check.
            Assert.DoesNotContain("Label \"" + DateTime.Today.AddDays(5).ToString("dd MMM") + "\"", blocked);
            Assert.Contains("End time must greater than Start time", phone.Do("tap Proceed"));

            // Overlaps the other renter's booking of tomorrow 10:00 to 15:00.
            string clash = phone.Do("answer Ok", "pick SfCalendar = " + Day(1), "pick SfCalendar = " + Day(2), "pick TimePicker = 9:00", "pick TimePicker #2 = 18:00", "tap Proceed");
            Assert.Contains("Selected time not available desc", clash);

            // Outside the owner's hours (08:00 to 20:00).
            phone.Do("tap Got it", "tap Clear");
            // The 7:00 pickup falls before the owner's 08:00 opening, while the dates and the
            // drop-off time are otherwise acceptable.
            string early = ChooseDates(phone, 2, 3, "7:00", "18:00");
            Assert.Contains("== popup ResultPopupPage", early);
            Assert.Contains("Not available time", early);

            // A daily car takes no rental under 12 hours.
            phone.Do("tap Got it", "tap Clear");
            // The same day from 10:00 to 15:00 is 5 hours. Available keeps Listed's IsDaily set,
            // so the daily minimum applies here.
            string shortRental = ChooseDates(phone, 2, 2, "10:00", "15:00");
            Assert.Contains("Daily booking fail", shortRental);

            string stays = phone.Do("tap OK");
            Assert.Contains("== page SelectBookingDatePage", stays);
            // None of the refusals reached the backend as a booking.
            Assert.DoesNotContain(api.State.Rentals, r => r.RenterUsername == me.Username);
        }
    
        [Fact]
        public async Task DeliveryBothWaysToTheRentersAddressAndAMileagePackageGoToTheSummaryAndTheTotals()
        {
            Available(api);
            var me = Verified(api, "60123456789");
            await using var phone = await AtRequirements(api, me);

            // Self pickup is the default choice. The "RM 3.00" is the first travel package's
            // price, which the last test in this class also reads.
            string requirements = phone.Do("tap Continue");
            Assert.Contains("== page BookingRequirementPage", requirements);
            Assert.Contains("RadioButton \"Self pickup\" (o)", requirements);
            Assert.Contains("Label \"RM 3.00\"", requirements);

            // "Car delivery" is the collect side and "#2" the return side. Each one opens the
            // address list and takes the saved address, so the address appears twice.
            string chosen = phone.Do("tap Car delivery", "tap Select a delivery address", "tap 1 Jalan Ampang", "tap Car delivery #2", "tap Select a delivery address", "tap 1 Jalan Ampang");
            Assert.Contains("RadioButton \"Self pickup\" ( )", chosen);
            Assert.Contains("RadioButton \"Self return\" ( )", chosen);
            // Splitting on a string yields one more part than it has occurrences, so this asserts
            // exactly two.
            Assert.Equal(2, chosen.Split("Label \"1 Jalan Ampang\"").Length - 1);
            // "+ #1" twice and "- #1" once leave the first package at 1. "+ #3" sets the third
            // package to 1, and the second stays at 0.
            string packages = phone.Do("tap + #1", "tap + #1", "tap - #1", "tap + #3");
            Assert.Contains("- Label \"1\"\n- Button \"+\"\n- Label \"RM 12.00\"", packages);
            Assert.Contains("- Label \"0\"\n- Button \"+\"\n- Label \"RM 20.00\"", packages);
            // The screen ends with the third package's count of 1, then its "+" button and
            // Continue, which ties this count to the last package.
            Assert.EndsWith("- Label \"1\"\n- Button \"+\"\n- Button \"Continue\"\n", packages);

            string summary = phone.Do("tap Continue");
            Assert.Contains("== page BookingSummaryPage", summary);
            Assert.Equal(2, summary.Split("Label \"Car Delivery\"").Length - 1);
            Assert.Equal(2, summary.Split("Label \"1 Jalan Ampang\"").Length - 1);
            Assert.Contains("Label \"" + DateTime.Today.AddDays(2).ToString("dd MMM yyyy") + " 10:00 AM\"", summary);

            // 32 hours at RM12 (a day counts 12 hours): 240; packages 10 km + 100 km: 23; delivery RM10 each way;
            // a first booking's deposit of 100, less no Pocket credit.
            string payment = phone.Do("type ReturnRemarksEntry = At the lobby", "tap Confirm");
            Assert.Contains("== page PaymentDetailsPage", payment);
            Assert.Contains(Row("Sub Total", "240.00"), payment);
            Assert.Contains(Row("Travel Package", "23.00"), payment);
            Assert.Contains(Row("Delivery", "20.00"), payment);
            Assert.Contains(Row("Deposit", "100.00"), payment);
            // 240 + 23 + 20 + 100 = 383.
            Assert.Contains(Row("Grand Total", "383.00"), payment);
        }
    
        [Fact]
        public async Task EachBookingGateStopsTheBookingWithItsMessageAndLeadsWhereItSays()
        {
            var car = Available(api);
            // The added spec gives the guest a "Hybrid" entry to tap before it opens the car.
            car.Specs.Add("Hybrid");
            // Only Registered, with no personal details or approval, so this renter fails the
            // identity gate.
            var unverified = Backend.Registered(api, "60111111111");
            var owing = Verified(api, "60122222222");
            api.State.Outstandings.Add(new Outstanding { Id = 1, Username = owing.Username, Amount = 35, Description = "Late return", CreatedAt = DateTime.UtcNow });
            var expired = Verified(api, "60133333333");
            expired.LicenseExpiryDate = DateTime.UtcNow.AddDays(-1);

            // The guest phone is started with "iOS" as a third argument. It skips login, grants
            // location and waits 3000 ms before it browses.
            await using (var guest = await DeviceHost.StartAsync(api.Address, Backend.NewPhone(), "iOS"))
            {
                guest.Do("location 3.1390 101.6869", "tap Continue without login", "grant", "wait 3000", "tap Hybrid", "tap Perodua Myvi 9001 2021");
                string alert = guest.Do("tap Continue");
                Assert.Contains("== alert \"Alert\"", alert);
                Assert.Contains("Please login to continue", alert);
                // Answering the alert leaves the guest on the car details with nothing booked.
                Assert.Contains("== page CarDetailsPage", guest.Do("answer Ok"));
            }

            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(unverified);
                string alert = phone.Do("tap Perodua Myvi 9001 2021", "tap Continue");
                Assert.Contains("Please complete kyc to proceed", alert);
                // The hub opened with its init data offers back instead of skip.
                string hub = phone.Do("answer Ok");
                Assert.Contains("== page VerifyInfoPage", hub);
                Assert.Contains("Image image ic_black_back [tap]", hub);
                Assert.DoesNotContain("Skip", hub);
            }

            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(owing);
                string popup = phone.Do("tap Perodua Myvi 9001 2021", "tap Continue");
                Assert.Contains("Clear outstanding payment", popup);
                // Ok on the outstanding popup leads to the payment methods page so the 35 owed can
                // be settled.
                Assert.Contains("== page PaymentMethodsPage", phone.Do("tap Ok"));
            }

            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(expired);
                string popup = phone.Do("tap Perodua Myvi 9001 2021", "tap Continue");
                Assert.Contains("Upload again license", popup);
                // For an expired licence, Ok leads to the profile page, where the licence is
                // uploaded again.
                Assert.Contains("== page MainProfilePage", phone.Do("tap Ok"));
            }
            // None of the four gates let a booking through to the backend.
            Assert.Empty(api.State.Rentals);
        }
    
        [Fact]
        public async Task DeliveryNearTheHostsOpeningIsNotOfferedAndChosenDeliveryWantsAnAddress()
        {
            Available(api);
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            // Pickup 08:30 is within the hour after the host opens at 08:00.
            phone.Do("tap Perodua Myvi 9001 2021", "tap Select dates");
            // The pickup at 8:30 is half an hour after the owner's 08:00 opening.
            ChooseDates(phone, 2, 3, "8:30", "18:00");

            string requirements = phone.Do("tap Continue");
            // Only the collect side is off: the return at 18:00 is two hours before closing.
            Assert.Contains("- RadioButton \"Car delivery\" ( ) (disabled)\n", requirements);
            Assert.Contains("- RadioButton \"Car delivery\" ( )\n", requirements);
            string stays = phone.Do("tap Car delivery #1");
            // Tapping the disabled option is reported and changes nothing, so Self pickup stays
            // selected.
            Assert.Contains("* tap on \"Car delivery\": it is disabled", stays);
            Assert.Contains("- RadioButton \"Self pickup\" (o)", stays);
            // Return delivery is chosen but no address is picked, so Continue is refused and
            // "answer Ok" leaves the page unchanged.
            string refused = phone.Do("tap Car delivery #2", "tap Continue");
            Assert.Contains("Return address required", refused);
            Assert.Contains("== page BookingRequirementPage", phone.Do("answer Ok"));

            // No package goes below none.
            Assert.Contains("- Label \"RM 3.00\"\n- Label \"0.30\"\n- Button \"-\"\n- Label \"0\"", phone.Do("tap - #1"));
        }

        [Fact]
        public async Task AnHourlyCarWithoutRushBookingRefusesAPickupWithinTheRushHours()
        {
            var car = Available(api);
            // The car becomes hourly only, so the 12-hour daily minimum cannot be what refuses the
            // rental below.
            car.IsDaily = false;
            // Opening hours are widened to 00:00 through 23:59, so the owner's hours cannot cause
            // the refusal either, and only the rush rule remains.
            car.TimeFrom = car.DateFrom.Value;
            car.TimeTo = car.DateTo.Value.AddMinutes(23 * 60 + 59);
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap Perodua Myvi 9001 2021", "tap Select dates");

            // The rush setting is 3 hours: a pickup in about an hour is refused.
            var start = DateTime.Now.AddMinutes(70);
            var end = start.AddHours(2);
            int startDay = (start.Date - DateTime.Today).Days, endDay = (end.Date - DateTime.Today).Days;
            string rush = ChooseDates(phone, startDay, endDay, start.ToString("H:mm"), end.ToString("H:mm"));
            Assert.Contains("== popup ResultPopupPage", rush);
            Assert.Contains("Host is not prepared for RUSH booking", rush);
            Assert.Contains("== page SelectBookingDatePage", phone.Do("tap OK"));
        }

        [Fact]
        public async Task PayingFromPocketCreditBooksTheCarPendingForTheOwnerAndShowsTheCompletedPage()
        {
            var car = Available(api);
            var me = Verified(api, "60123456789");
            me.Credit = 500;
            await using var phone = await AtRequirements(api, me);

            // The first Continue leaves the car details for the requirements page, and the second
            // leaves requirements with the default self pickup for the summary.
            string summary = phone.Do("tap Continue", "tap Continue");
            Assert.Contains("Label \"Self Pick-up\"", summary);
            // 32 hours at RM12: 240, and with Pocket the whole first-booking deposit of 100.
            string payment = phone.Do("tap Confirm", "tap Credit");
            Assert.Contains(Row("Deposit", "100.00"), payment);
            // 240 + 100 = 340.
            Assert.Contains(Row("Grand Total", "340.00"), payment);

            // Pay Now without the terms checkbox ticked gives only a result popup. Ok, ticking the
            // box and Pay Now again completes the booking.
            Assert.Contains("== popup ResultPopupPage", phone.Do("tap Pay Now"));
            string completed = phone.Do("tap Ok", "tap CheckBox", "tap Pay Now");
            Assert.Contains("== page BookingCompletedPage", completed);
            Assert.Contains("Label \"Awaiting approval\"", completed);
            Assert.Contains("Label \"Perodua Myvi 9001 2021\"", completed);

            var rental = Assert.Single(api.State.Rentals);
            Assert.Equal(car.Id, rental.CarId);
            Assert.Equal(me.Username, rental.RenterUsername);
            Assert.True(rental.IsPaid);
            // 0 is pending, so the booking waits for the owner to accept it.
            Assert.Equal(0, rental.RequestStatus);
            Assert.Equal(340m, rental.GrandTotal);
            // The local day+2 10:00 is stored as UTC, so the comparison converts it the same way.
            Assert.Equal(DateTime.Today.AddDays(2).AddHours(10).ToUniversalTime(), rental.StartTime);
            // 500 - 340 = 160 left in Pocket credit.
            Assert.Equal(160m, me.Credit);
            Assert.Contains(api.State.Notifications, n => n.Username == car.OwnerUsername && n.Title == "New booking request");
        }

        [Fact]
        public async Task TooLittlePocketCreditLeadsToTheTopUpAndBooksNothing()
        {
            Available(api);
            var me = Verified(api, "60123456789");
            // 50 is below the 340 grand total, so payment from credit must fail.
            me.Credit = 50;
            await using var phone = await AtRequirements(api, me);

            string alert = phone.Do("tap Continue", "tap Continue", "tap Confirm", "tap Credit", "tap CheckBox", "tap Pay Now");
            Assert.Contains("== alert \"Error\"", alert);
            Assert.Contains("340", alert);
            Assert.Contains("== page TopupPage", phone.Do("answer OK"));
            Assert.Empty(api.State.Rentals);
            // The failed attempt took nothing from the credit.
            Assert.Equal(50m, me.Credit);

            // Topped up, the renter may choose the credit again once the page has it.
            me.Credit = 400;
            // The credit change only shows after the page reloads, which happens when the renter
            // leaves for the terms and comes back.
            Assert.DoesNotContain("Insufficient credit", phone.Do("back", "tap Booking Terms and Conditions", "back"));
        }

        [Fact]
        public async Task PayingByTheGatewayOpensItsCheckoutWhoseUnpaidAnswerShowsTheFailureUntilThePaymentIsMarkedPaid()
        {
            var car = Available(api);
            var me = Verified(api, "60123456789");
            await using var phone = await AtRequirements(api, me);

            string payment = phone.Do("tap Continue", "tap Continue", "tap Confirm", "tap Online Payment", "tap CheckBox");
            Assert.Contains(Row("Grand Total", "340.00"), payment);
            string gateway = phone.Do("tap Pay Now");
            Assert.Contains("Awaiting payment.", gateway);
            // "Return to merchant" leaves the checkout unpaid, and the app reports the payment as
            // not completed.
            string failed = phone.Do("tap Return to merchant");
            Assert.Contains("== alert \"Error\"", failed);
            Assert.Contains("Payment was not completed", failed);
            Assert.Contains("== page PaymentDetailsPage", phone.Do("answer OK"));

            // The request waits unpaid: the owner is not asked.
            var rental = Assert.Single(api.State.Rentals);
            var checkout = Assert.Single(api.State.Payments);
            // The checkout is tied to the rental through the "BOOKING@" + rental id order id.
            Assert.Equal("BOOKING@" + rental.Id, checkout.OrderId);
            Assert.True(checkout.IsCheckoutOpened);
            Assert.Equal(340m, checkout.Amount);
            Assert.False(rental.IsPaid);
            Assert.DoesNotContain(api.State.Notifications, n => n.Username == car.OwnerUsername);

            // MarkPaid settles the payment by order id. Only after that is the rental paid and the
            // owner sent the request.
            Assert.True(api.State.MarkPaid(checkout.OrderId));
            Assert.True(rental.IsPaid);
            Assert.Equal(0, rental.RequestStatus);
            Assert.Contains(api.State.Notifications, n => n.Username == car.OwnerUsername && n.Title == "New booking request");
        }

        [Fact]
        public async Task AVoucherRedeemedFromThePromotionsStandsAmongMyPromosAndIsNotRedeemedTwice()
        {
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string mine = phone.Do("tap ProfileLabel", "tap Promotions");
            Assert.Contains("== page AllPromotionsPage", mine);
            // The renter has claimed nothing yet, so My promos is empty.
            Assert.Contains("Empty claimed vouchers", mine);
            string redeemable = phone.Do("tap Redeemable promos");
            Assert.Contains("Label \"WELCOME10\"", redeemable);
            Assert.Contains("Label \"WEEKEND15\"", redeemable);
            Assert.DoesNotContain("FRIEND20", redeemable);

            // The first Redeem belongs to WELCOME10, as the next check shows, and it is recorded
            // as voucher 1.
            string redeemed = phone.Do("tap Redeem #1");
            Assert.Contains("Voucher redeem success", redeemed);
            mine = phone.Do("answer Ok", "tap My promos");
            Assert.Contains("Label \"WELCOME10\"", mine);
            Assert.DoesNotContain("WEEKEND15", mine);
            Assert.Contains(api.State.RedeemedVouchers, v => v.Username == me.Username && v.VoucherId == 1);

            // One redemption a user.
            string again = phone.Do("tap Redeemable promos", "tap Redeem #1");
            Assert.Contains("== alert \"Error\"", again);
            Assert.Contains("You have already redeemed this voucher", again);
            Assert.Single(api.State.RedeemedVouchers);
        }

        [Fact]
        public async Task ADashboardPromotionIsRedeemedFromItsDetailsUpToItsLimitAUser()
        {
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // The dashboard card opens this voucher's details. WEEKEND15 is voucher 2 in the count
            // below.
            string details = phone.Do("tap 15% off weekend trips");
            Assert.Contains("== page VoucherDetailsPage", details);
            Assert.Contains("Label \"Use promo code: WEEKEND15\"", details);
            Assert.Contains("Voucher redeem success", phone.Do("tap Redeem"));
            Assert.Contains("== page HomePage", phone.Do("answer Ok"));

            // Two redemptions a user, then the backend refuses.
            phone.Do("tap 15% off weekend trips", "tap Redeem", "answer Ok");
            string third = phone.Do("tap 15% off weekend trips", "tap Redeem");
            Assert.Contains("You have already redeemed this voucher", third);
            Assert.Equal(2, api.State.RedeemedVouchers.Count(v => v.Username == me.Username && v.VoucherId == 2));
            // Each redemption gets its own WEEKEND15 entry in My promos, so two show.
            Assert.Equal(2, phone.Do("answer Ok", "back", "tap ProfileLabel", "tap Promotions").Split("Label \"WEEKEND15\"").Length - 1);
        }
    
        [Fact]
        public async Task AVoucherAppliedAtCheckoutTakesItsDiscountOffTheTotalPaidAndOneBelowItsMinimumSpendIsRefused()
        {
            var car = Available(api);
            // The car becomes hourly only, so the 5-hour same-day rental below is allowed, unlike
            // the daily car in the earlier refusal test.
            car.IsDaily = false;
            var me = Verified(api, "60123456789");
            me.Credit = 500;
            // The renter already holds vouchers 1 and 3, so both appear in the checkout list
            // without redeeming.
            api.State.RedeemedVouchers.Add(new RedeemedVoucher { Username = me.Username, VoucherId = 1 });
            api.State.RedeemedVouchers.Add(new RedeemedVoucher { Username = me.Username, VoucherId = 3 });
            api.State.Locations.Add(new Location { Id = 7001, Latitude = 3.15, Longitude = 101.70, Address = "1 Jalan Ampang", Username = me.Username });
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            // Picking day+2 twice gives a same-day rental from 10:00 to 15:00: 5 hours at RM12 is
            // 60.
            phone.Do("tap Perodua Myvi 9001 2021", "tap Select dates", "pick SfCalendar = " + Day(2), "pick SfCalendar = " + Day(2), "pick TimePicker = 10:00", "pick TimePicker #2 = 15:00", "tap Proceed");

            // 5 hours at RM12: 60, and the Pocket deposit of 100.
            string payment = phone.Do("tap Continue", "tap Continue", "tap Confirm", "tap Credit");
            Assert.Contains(Row("Sub Total", "60.00"), payment);
            Assert.Contains(Row("Grand Total", "160.00"), payment);

            string vouchers = phone.Do("tap Apply Voucher");
            Assert.Contains("== page ListVoucherPage", vouchers);
            Assert.Contains("Label \"WELCOME10\"", vouchers);
            // FRIEND20 needs a spend of 80.
            string refused = phone.Do("tap FRIEND20");
            Assert.Contains("Min spend of voucher 80.00", refused);
            // Ok after the refusal returns to payment with no discount and the 160 total
            // unchanged.
            payment = phone.Do("tap Ok");
            Assert.Contains(Row("Voucher Discount", "0.00"), payment);
            Assert.Contains(Row("Grand Total", "160.00"), payment);

            payment = phone.Do("tap Apply Voucher", "tap WELCOME10");
            Assert.Contains("Label \"WELCOME10\"\n- Button \"Remove\"", payment);
            Assert.Contains(Row("Voucher Discount", "10.00"), payment);
            // 160 - 10 = 150.
            Assert.Contains(Row("Grand Total", "150.00"), payment);
            // A voucher refused then leaves the applied one in place.
            Assert.Contains("Min spend of voucher 80.00", phone.Do("tap Apply Voucher", "tap FRIEND20"));
            Assert.Contains(Row("Voucher Discount", "10.00"), phone.Do("tap Ok"));

            Assert.Contains("== page BookingCompletedPage", phone.Do("tap CheckBox", "tap Pay Now"));
            var rental = Assert.Single(api.State.Rentals);
            Assert.Equal(150m, rental.GrandTotal);
            Assert.Equal(10m, rental.Discount);
            Assert.Equal(1, rental.VoucherId);
            // 500 - 150 = 350, so the credit is charged the discounted total.
            Assert.Equal(350m, me.Credit);
            // The applied voucher is marked as used by this rental, while the other held voucher
            // stays unused.
            Assert.Equal(rental.Id, api.State.RedeemedVouchers.Single(v => v.VoucherId == 1).UsedByRentalId);
            Assert.Null(api.State.RedeemedVouchers.Single(v => v.VoucherId == 3).UsedByRentalId);
        }
    }
}
