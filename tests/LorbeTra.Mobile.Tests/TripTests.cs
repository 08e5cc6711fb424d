/*
 * Tests the renter's trip pages end to end: a phone (DeviceHost) drives the app against an
 * ApiServer whose State the tests seed and then read back. Accepted builds an owner, a listed car
 * and a booking of it by the signed-in renter, then uses Moved to set the rental status under
 * test, changing State directly for the owner's side of each handover. EndingIn sets the rental's
 * clock, and SignedIn logs in and answers the dashboard's location prompts. Each test taps through
 * pages by their visible text, then asserts on the screen text and on the rental, photo, review
 * and credit records left in State.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The renter's trips: the list, a trip's details, getting the car (delivered or self-pickup), the pickup photos,
    /// the rental, extending it, returning the car, the review and a past trip's journey.</summary>
    public class TripTests : BackendTest
    {
        /// <summary>
        /// The renter's username, which SignedIn logs in with; the login field is typed with this
        /// number minus its leading "60".
        /// </summary>
        const string Me = "60123456789";

        /// <summary>A booking of the owner's car tomorrow that the owner accepted, picked up at the car (method 1) or
        /// delivered by the owner (method 2, to the renter's address), at the given rental status.</summary>
        static Rental Accepted(ApiServer api, int pickupMethod, int status)
        {
            // The renter is marked verified before anything is booked; the owner is a second
            // registered user with its own number.
            var me = Backend.Registered(api, Me);
            me.IsVerified = true;
            var owner = Backend.Registered(api, "60199999999");
            // The car is placed at 3.14, 101.687; the delivery test measures its ETA from this
            // point to the renter's address.
            var car = Backend.Listed(api, owner, 9001, 3.1400, 101.6870);
            // Booked with 1 here; other tests seed 0 for a booking the list shows as Pending and 3
            // for one it shows as Completed.
            var rental = Backend.Booked(api, car, me, 9101, 1);
            rental.PickupMethod = pickupMethod;
            rental.ReturnMethod = 1;
            // The code the scanner must read to move the rental on; any other scanned text is
            // refused as an invalid QR code.
            rental.QRCode = "QR9101";
            // For delivery, the renter's address is stored as location 7001 under Me and linked as
            // ReceiveLocationId, so the trip details show "1 Jalan Rumah, Kuala Lumpur".
            if (pickupMethod == 2)
            {
                api.State.Locations.Add(new Location { Id = 7001, Latitude = 3.1600, Longitude = 101.7000, Address = "1 Jalan Rumah", StateName = "Kuala Lumpur", Username = Me });
                rental.ReceiveLocationId = 7001;
                rental.DeliveryOption = 1;
            }
            // Logging status 1 first leaves an acceptance entry in StatusLog even when the target
            // status is a later one; for status 1 itself both calls write the same entry.
            Moved(rental, 1);
            Moved(rental, status);
            return rental;
        }

        /// <summary>What the owner's own calls do to the rental's status.</summary>
        static void Moved(Rental rental, int status)
        {
            // Only the rental object in State changes and no call reaches the app, so a page that
            // already fetched the trip shows the old status until it loads it again.
            rental.RentalStatus = status;
            // This timestamp is what the delivery page reads as the owner's departure; writing the
            // same status again replaces its time.
            rental.StatusLog[status] = DateTime.UtcNow;
        }

        /// <summary>Moves the rental to have started hours ago and to end in the given seconds: the in-rental page's countdown
        /// (a timer that runs until the end time, also once its page is gone) stops soon after the test.</summary>
        static void EndingIn(Rental rental, int seconds)
        {
            // Four hours back keeps the start in the past for any seconds value; a negative value
            // such as -1000 puts the end about 17 minutes ago, so the rental is already over.
            rental.StartTime = DateTime.UtcNow.AddHours(-4);
            rental.EndTime = DateTime.UtcNow.AddSeconds(seconds);
        }

        /// <summary>The drop-off page's ten photo slots.</summary>
        static readonly string[] DropOffSlots = { "exterior_front", "exterior_left", "exterior_rear", "exterior_right", "interior_dashboard", "interior_rearseat", "interior_frontseat", "interior_windscreen", "interior_meter", "fuel" };

        /// <summary>Starts the phone and signs the renter in; the dashboard's location prompt comes a moment later, at times twice.</summary>
        static async Task<DeviceHost> SignedIn(ApiServer api)
        {
            // The GPS position is set near the car park before any login step runs.
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            // Do runs the steps in order and returns the screen text after the last one, which the
            // loop below inspects.
            string screen = phone.Do("location 3.1390 101.6869", "tap Login", "type PhoneNumberField = " + Me.Substring(2), "type PasswordField = " + Backend.Password, "tap Next");
            // Four half-second rounds cover a prompt that shows up late or a second time; a round
            // that finds no prompt just waits.
            for (int i = 0; i < 4; i++)
            {
                // A screen starting with the permission header is answered with grant, and the
                // screen that follows is what the next round checks.
                screen = phone.Do(screen.StartsWith("== permission") ? "grant" : "wait 500");
            }
            return phone;
        }

        [Fact]
        public async Task MyTripsListsOngoingUpcomingAndPastTripsAndAnOngoingOneOpensThePageForItsStatus()
        {
            // Three trips of one car: 9101 accepted, 9102 seeded with 0 and 9103 with 3, so each
            // of the three tabs lists exactly one item.
            var rental = Accepted(api, 1, 1);
            var car = api.State.Cars[0];
            Backend.Booked(api, car, api.State.Users[Me], 9102, 0);
            Backend.Booked(api, car, api.State.Users[Me], 9103, 3);
            await using var phone = await SignedIn(api);

            string ongoing = phone.Do("tap TripsLayout");
            Assert.Contains("== page TripsMainPage", ongoing);
            var item = Backend.Section(ongoing, "OnGoingLV", null);
            Assert.Contains("(1 item)", item);
            Assert.Contains("Label \"Booking confirmed\"", item);
            Assert.Contains("Label \"WXY 9001\"", item);
            // The expected range is formatted from the rental's own StartTime and EndTime, so it
            // matches whatever times Backend.Booked gave them.
            Assert.Contains($"Label \"{rental.StartTime:dd MMM, hh:mmtt} - {rental.EndTime:dd MMM, hh:mmtt}\"", item);

            // The Upcoming tab holds booking 9102 as Pending and History holds 9103 as Completed.
            string upcoming = Backend.Section(phone.Do("tap Upcoming"), "UpcomingLV", null);
            Assert.Contains("(1 item)", upcoming);
            Assert.Contains("Label \"Pending\"", upcoming);
            string history = Backend.Section(phone.Do("tap History"), "CompletedLV", null);
            Assert.Contains("(1 item)", history);
            Assert.Contains("Label \"Completed\"", history);

            // A self-pickup that the owner accepted opens its pickup details, as the dashboard's booking card does.
            string pickup = phone.Do("tap On going", "pick WXY 9001");
            Assert.Contains("== page GuestViewPickupDetailsPage", pickup);
            Assert.Contains("Label \"Car park 9001, Kuala Lumpur\"", pickup);
        }

        [Fact]
        public async Task AnUpcomingTripShowsItsDetailsAndAskingToCancelOpensTheHelpChat()
        {
            // Booking 9102 stays pending while 9101 is accepted, so Upcoming lists only 9102, and
            // its details include the ReturnRemarks text.
            Accepted(api, 1, 1);
            Backend.Booked(api, api.State.Cars[0], api.State.Users[Me], 9102, 0).ReturnRemarks = "Leave the key at the guard house";
            await using var phone = await SignedIn(api);

            string details = phone.Do("tap TripsLayout", "tap Upcoming", "pick Pending");
            Assert.Contains("== page TripDetailPage", details);
            Assert.Contains("Label \"Perodua Myvi 9001 2021\"", details);
            Assert.Contains("Label \"Self-pick up\"", details);
            Assert.Contains("Label \"Car park 9001, Kuala Lumpur\"", details);
            Assert.Contains("Label \"Leave the key at the guard house\"", details);

            // Cancel booking only opens a prompt: Cancel closes it without opening anything, and
            // Proceed opens a WhatsApp chat whose prefilled, URL-encoded text names the car plate.
            string ask = phone.Do("tap Cancel booking");
            Assert.Contains("If you wish to cancel booking, please reach LORBETRA via Whatsapp", ask);
            Assert.DoesNotContain("opened", phone.Do("answer Cancel"));
            string chat = phone.Do("tap Cancel booking", "answer Proceed");
            Assert.Contains("* opened: browser https://wa.me/60100000000?text=", chat);
            Assert.Contains("car%20plate%20number%20is%20WXY%209001", chat);
            // The app sends no cancellation of its own, so the booking's RequestStatus is still 0.
            Assert.Equal(0, api.State.Rentals.Single(r => r.Id == 9102).RequestStatus);
        }

        [Fact]
        public async Task ADeliveredCarIsTrackedAsTheOwnerSetsOffAndTheOwnersQrHandsItOver()
        {
            // Delivery (method 2) at status 1: the status page says the car will be delivered and
            // the runner is getting ready.
            var rental = Accepted(api, 2, 1);
            await using var phone = await SignedIn(api);

            string waiting = phone.Do("tap TripsLayout", "pick WXY 9001");
            Assert.Contains("== page TripStatusPage", waiting);
            Assert.Contains("Label \"You car willbe delivered\"", waiting);
            Assert.Contains("Label \"Runner getting ready\"", waiting);

            // The owner sets off: from the car park to the renter, 1.5 to 3 minutes a kilometre from then.
            Moved(rental, 4);
            var left = rental.StatusLog[4].ToLocalTime();
            // From the car park to the renter's address is about 2.65 km, so the expected window
            // runs from roughly 4 to 8 minutes after the logged departure, shown in local time.
            double km = Xamarin.Essentials.Location.CalculateDistance(3.14, 101.687, 3.16, 101.7, Xamarin.Essentials.DistanceUnits.Kilometers);
            // The open page keeps the status it already fetched, so the test goes back, refreshes
            // the list and opens the trip again to see status 4.
            string coming = phone.Do("back", "tap Refresh", "pick WXY 9001");
            Assert.Contains("Label \"Your car is being delivered to you\"", coming);
            Assert.Contains($"Label \"{left.AddMinutes(km * 1.5):hh:mm tt} - {left.AddMinutes(km * 3):hh:mm tt}\"", coming);
            // Once the car is on its way the booking can no longer be cancelled.
            string details = phone.Do("tap Details");
            Assert.Contains("Label \"1 Jalan Rumah, Kuala Lumpur\"", details);
            Assert.DoesNotContain("Cancel booking", details);

            // A code other than QR9101 is refused and the status stays at 4; grant answers the
            // permission prompt raised by the first scan.
            string wrong = phone.Do("back", "tap Scan qr code", "grant", "type ScanText = QR0000", "tap ScanButton");
            Assert.Contains("Invalid QR code", wrong);
            Assert.Equal(4, rental.RentalStatus);

            // The matching code moves the rental to 5 and opens the pickup photo page; going back
            // from that page shows the photo upload step.
            string arrived = phone.Do("answer Ok", "tap Scan qr code", "type ScanText = QR9101", "tap ScanButton");
            Assert.Contains("== page RenterAddCarInfoPage", arrived);
            Assert.Equal(5, rental.RentalStatus);
            Assert.Contains("Label \"Upload photos\"", phone.Do("back"));
        }

        [Fact]
        public async Task ASelfPickupOpensDirectionsToTheCarAndTheOwnersQrMovesTheRentalOn()
        {
            var rental = Accepted(api, 1, 1);
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001");
            // The address under the map's pin (#1 is the pin).
            string apps = phone.Do("tap Car park 9001, Kuala Lumpur #2");
            Assert.Contains("== popup ListPopupPage", apps);
            // Choosing an app closes the list, so the address is tapped again before Google Map
            // can be chosen.
            Assert.Contains("* opened: browser https://waze.com/ul?q=Car park 9001, Kuala Lumpur&navigate=yes", phone.Do("tap Waze"));
            Assert.Contains("* opened: browser https://maps.google.com/?daddr=Car park 9001, Kuala Lumpur", phone.Do("tap Car park 9001, Kuala Lumpur #2", "tap Google Map"));

            // Closing the scanner sends nothing.
            string cancelled = phone.Do("tap Scan qr code", "grant", "tap ScanCancel");
            Assert.Contains("== page GuestViewPickupDetailsPage", cancelled);
            Assert.Equal(1, rental.RentalStatus);

            // This time the scan reaches the backend: the status becomes 5 and StatusLog gains an
            // entry for 5, which Moved never wrote in this test.
            string scanned = phone.Do("tap Scan qr code", "type ScanText = QR9101", "tap ScanButton");
            Assert.Contains("== page RenterAddCarInfoPage", scanned);
            Assert.Equal(5, rental.RentalStatus);
            Assert.True(rental.StatusLog.ContainsKey(5));
        }

        [Fact]
        public async Task PickupPhotosAndTheDamageRecordReachTheBackendAndStartTheSession()
        {
            // The owner showed the QR and uploaded the drop-off photos.
            var rental = Accepted(api, 1, 6);
            // Twenty seconds left lets the countdown on the control page, opened at the end of
            // this test, stop soon after it.
            EndingIn(rental, 20);
            await using var phone = await SignedIn(api);

            string info = phone.Do("tap TripsLayout", "pick WXY 9001");
            Assert.Contains("== page RenterAddCarInfoPage", info);
            // The two grants answer the prompts raised by the first photo; the Meter and Fuel
            // photos plus a mileage are enough to leave this page.
            string damages = phone.Do("tap Meter", "grant", "grant", "tap Fuel", "type MileageEntry = 12345", "tap Next");
            Assert.Contains("== page RenterUploadDamagedPhotoPage", damages);
            // Proceed stays disabled until at least one damage photo has been added.
            Assert.Contains("Button \"Proceed\" [tap] (disabled)", damages);

            string two = phone.Do("tap image ic_camera", "tap image ic_camera");
            // Each damage photo carries one ic_round_cross remove icon, so splitting the screen on
            // it gives one more piece than there are photos: 3 pieces for 2.
            Assert.Equal(2, two.Split("ic_round_cross").Length - 1);
            string control = phone.Do("tap Proceed", "tap Confirm");
            Assert.Contains("== page RenterControlCarPage", control);

            // The pickup and the damage record arrive as two separate moments: a plain one with
            // Moment 3, mileage 12345 and photo types 10 and 18, and a damaged one with two photos
            // of type 17.
            var pickup = api.State.PhotoMoments.Single(m => m.RentalId == rental.Id && !m.IsDamaged);
            Assert.Equal(3, pickup.Moment);
            Assert.Equal(12345, pickup.Mileage);
            Assert.Equal(new[] { 10, 18 }, pickup.Photos.Select(p => p.Type).OrderBy(t => t));
            Assert.Equal(2, api.State.PhotoMoments.Single(m => m.RentalId == rental.Id && m.IsDamaged).Photos.Count(p => p.Type == 17));
            // Confirming the damage record also starts the session, moving the rental from 6 to
            // 10.
            Assert.Equal(10, rental.RentalStatus);
        }

        [Fact]
        public async Task AMissingPickupPhotoOrMileageShowsItsMessageAndSendsNothing()
        {
            Accepted(api, 1, 6);
            await using var phone = await SignedIn(api);
            phone.Do("tap TripsLayout", "pick WXY 9001");

            // With the Fuel photo left out, Next shows the photo warning and stays on the page.
            string noFuel = phone.Do("tap Meter", "grant", "grant", "type MileageEntry = 12345", "tap Next");
            Assert.Contains("Label \"Please upload required photos\"", noFuel);
            // A mileage of 0 is treated as not filled in, even once both photos are taken.
            string noMileage = phone.Do("tap Ok", "tap Fuel", "type MileageEntry = 0", "tap Next");
            Assert.Contains("Label \"Fillin required field\"", noMileage);
            Assert.Contains("== page RenterAddCarInfoPage", phone.Do("tap Ok"));
            // Neither failed attempt stored a photo moment.
            Assert.Empty(api.State.PhotoMoments);
        }

        [Fact]
        public async Task DuringTheRentalTheRemainingTimeIsShownAndEndingTheSessionAsksFirst()
        {
            // At status 10 with 30 seconds left, the list opens the control page directly; "wait"
            // gives the countdown time to draw.
            var rental = Accepted(api, 1, 10);
            EndingIn(rental, 30);
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001");
            string control = phone.Do("wait");
            Assert.Contains("== page RenterControlCarPage", control);
            // The pattern accepts any remaining time under 30 seconds, however long the sign-in
            // took.
            Assert.Matches("Label \"00:00:[0-2][0-9]\"", control);

            string ask = phone.Do("tap End session");
            Assert.Contains("Label \"Sureto end\"", ask);
            // Cancel keeps the session running, so the status stays at 10.
            Assert.Contains("== page RenterControlCarPage", phone.Do("tap Cancel"));
            Assert.Equal(10, rental.RentalStatus);
        }

        [Fact]
        public async Task TheSelfReturnReachesTheDropOffWithTheTripAndAMissingPhotoOrMileageSendsNothing()
        {
            var rental = Accepted(api, 1, 10);
            // The end lies about 17 minutes in the past, so the rental is already overdue when the
            // return starts.
            EndingIn(rental, -1000);
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001");
            string dropOff = phone.Do("tap Return car", "tap I have arrived destination");
            Assert.Contains("== page RenterDropOffUploadImagePage", dropOff);

            // Checks run in order: the photos first, then the mileage.
            string noPhotos = phone.Do("tap Confirm drop off");
            Assert.Contains("Label \"Please upload required photos\"", noPhotos);
            // The first slot raises the permission prompt; the other nine slots are tapped in a
            // single Do call.
            phone.Do("tap Ok", "tap exterior_front", "grant");
            phone.Do(DropOffSlots.Skip(1).Select(slot => "tap " + slot).ToArray());
            Assert.Contains("Label \"Mileage reading is required\"", phone.Do("tap Confirm drop off"));
            phone.Do("tap Ok");
            // Neither refused attempt sent a photo moment.
            Assert.Empty(api.State.PhotoMoments);

            string review = phone.Do("type MileageEntry = 12500", "tap Confirm drop off", "tap Confirm");
            Assert.Contains("== page RenterWriteReviewPage", review);
            var returned = api.State.PhotoMoments.Single(m => m.RentalId == rental.Id);
            // The return is stored as Moment 2, with one photo for each of the ten slots.
            Assert.Equal(2, returned.Moment);
            Assert.Equal(10, returned.Photos.Count);
        }

        [Fact]
        public async Task TheReturnQrIsShownForTheOwnerAndOnceScannedTheMileageAndPhotosAreSent()
        {
            var rental = Accepted(api, 1, 10);
            EndingIn(rental, -1000);
            // The seeded pickup moment holds mileage 12345; the review page later shows the
            // distance as 12500 - 12345 = 155 KM.
            var pickup = new PhotoMoment { Id = 500, RentalId = rental.Id, Moment = 3, Mileage = 12345, Username = Me };
            pickup.Photos.Add(new CarPhoto { Type = 18, Url = "meter.jpg" });
            api.State.PhotoMoments.Add(pickup);
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001", "tap End session");
            // "#2" picks the second Confirm on screen, the one in the end-session prompt;
            // confirming moves the rental to 11.
            string endSession = phone.Do("tap Confirm #2");
            Assert.Contains("== page RenterEndSessionPage", endSession);
            Assert.Equal(11, rental.RentalStatus);

            string qr = phone.Do("tap I have arrived");
            // The QR code shown to the owner encodes the rental's QRCode.
            Assert.Contains("qrImage ZXingBarcodeImageView \"QR9101\"", qr);
            // Until the owner has scanned it, Next refuses to go on.
            Assert.Contains("Label \"Not allow proceed\"", phone.Do("tap Next"));

            // The owner scans the renter's QR on their phone.
            Moved(rental, 13);
            phone.Do("tap Ok", "tap Next", "tap exterior_front", "grant");
            phone.Do(DropOffSlots.Skip(1).Select(slot => "tap " + slot).ToArray());
            string review = phone.Do("type MileageEntry = 12500", "tap Confirm drop off", "tap Confirm");
            Assert.Contains("== page RenterWriteReviewPage", review);
            Assert.Contains("Label \"155 KM\"", review);

            var returned = api.State.PhotoMoments.Single(m => m.RentalId == rental.Id && m.Moment == 2);
            Assert.Equal(12500, returned.Mileage);
            // The ten slots send ten distinct photo types, and completing the drop-off moves the
            // rental to 14.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8, 9, 10, 19 }, returned.Photos.Select(p => p.Type).OrderBy(t => t));
            Assert.Equal(14, rental.RentalStatus);
        }

        [Fact]
        public async Task TheReviewIsStoredAndCompletesTheTripOnceTheOwnerHasCheckedTheCar()
        {
            // At status 14 the list opens the review page directly.
            var rental = Accepted(api, 1, 14);
            // The owner has taken the return's damage photos.
            api.State.PhotoMoments.Add(new PhotoMoment { Id = 501, RentalId = rental.Id, Moment = 1, IsDamaged = true, Username = "60199999999" });
            await using var phone = await SignedIn(api);

            string page = phone.Do("tap TripsLayout", "pick WXY 9001");
            Assert.Contains("== page RenterWriteReviewPage", page);
            string thanks = phone.Do("pick RatingBar = 4", "type ReviewEditor = Clean car, easy pickup", "tap Submit");
            Assert.Contains("Thank you see you again", thanks);
            // Submitting stores the rating as 4.0, not marked as the host's, sets IsRenterReviewed
            // and sets RequestStatus to 3, so History now lists the trip as Completed.
            Assert.Contains("== page TripDetailPage", phone.Do("answer OK"));

            var review = api.State.Reviews.Single();
            Assert.Equal((4.0, "Clean car, easy pickup", rental.CarId, false), (review.Rating, review.Text, review.CarId, review.IsByHost));
            Assert.True(rental.IsRenterReviewed);
            Assert.Equal(3, rental.RequestStatus);
            Assert.Contains("Label \"Completed\"", Backend.Section(phone.Do("back", "tap History"), "CompletedLV", null));

            // The review stands among the car's reviews (an approved listing has its cover photo).
            api.State.Cars.Single().Photos.Add(new CarPhoto { Type = 12, Url = api.Address + "files/cover.jpg" });
            // With the cover photo in place, the car's page lists the review under the renter's
            // username, rating and text in that order.
            string car = phone.Do("back", "tap Perodua Myvi 9001 2021");
            Assert.Contains("== page CarDetailsPage", car);
            Assert.Contains("Label \"Ratings reviews\"\n- Label \"User 60123456789\"\n- Label \"4.0\"\n- Label \"Clean car, easy pickup\"\n", car);
        }

        [Fact]
        public async Task SkippingTheReviewAsksFirstAndThenMarksTheTripReviewed()
        {
            var rental = Accepted(api, 1, 14);
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001");
            string ask = phone.Do("tap Skip");
            Assert.Contains("Label \"Sure to skip review\"", ask);
            // Cancel stays on the review page and leaves the trip unreviewed.
            Assert.Contains("== page RenterWriteReviewPage", phone.Do("tap Cancel"));
            Assert.False(rental.IsRenterReviewed);

            phone.Do("tap Skip", "tap Confirm");
            Assert.True(rental.IsRenterReviewed);
            // Confirming only marks the trip reviewed; no review record is created.
            Assert.Empty(api.State.Reviews);
        }

        [Fact]
        public async Task TheRentalIsExtendedFromPocketCreditWithAnOptionFromTheBackendAndTheNewEndIsShownAndStored()
        {
            var rental = Accepted(api, 1, 10);
            EndingIn(rental, 180);
            var end = rental.EndTime;
            // With 500 of credit and one accepted booking holding 100, the page shows 500 - 100 =
            // 400.00 free.
            api.State.Users[Me].Credit = 500;
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001");
            string options = phone.Do("tap Extend rental period");
            Assert.Contains("== page ExtendRentalPeriodPage", options);
            // The four packages come from the backend.
            Assert.Contains("CollectionView (4 items)", options);
            Assert.Contains("Label \"3 hours\"", options);
            // Pocket credit less the deposit held for each accepted booking.
            Assert.Contains("Label \"400.00\"", options);
            // Checks run in order: a package first, then a payment method.
            Assert.Contains("Label \"Please select a extension package\"", phone.Do("tap Confirm"));
            Assert.Contains("Label \"Please select a payment method\"", phone.Do("tap Ok", "pick 1 hour", "tap Confirm"));

            string confirm = phone.Do("tap OK", "tap Pocket", "tap Confirm");
            Assert.Contains("== popup ExtendRentalPopupPage", confirm);
            // "wait" lets the control page redraw its countdown after the extension.
            string control = phone.Do("tap Confirm", "wait");
            Assert.Contains("== page RenterControlCarPage", control);
            Assert.Contains($"{end.AddHours(1).ToLocalTime():dd MMM, hh:mmtt}", control);
            // 180 seconds left plus one hour gives about 1:03, so the pattern accepts anything
            // from 1:00:00 to 1:03:59.
            Assert.Matches("Label \"01:0[0-3]:[0-5][0-9]\"", control);

            Assert.Equal(end.AddHours(1), rental.EndTime);
            Assert.Equal(12, rental.ExtensionFee);
            // The one-hour package costs 12, taken from credit: 500 - 12 = 488.
            Assert.Equal(488, api.State.Users[Me].Credit);
        }

        [Fact]
        public async Task TooLittleFreeCreditLeadsToTheTopUpAndAnEndedRentalCannotBeExtended()
        {
            var rental = Accepted(api, 1, 10);
            EndingIn(rental, 180);
            var end = rental.EndTime;
            // 100 of credit, all of it held for the accepted booking.
            api.State.Users[Me].Credit = 100;
            await using var phone = await SignedIn(api);

            phone.Do("tap TripsLayout", "pick WXY 9001", "tap Extend rental period");
            // Choosing Pocket with no free credit shows the warning at once; confirming leads to
            // the insufficient-credit alert and then the top-up page.
            Assert.Contains("Label \"Not enough pocket money\"", phone.Do("pick 30 mins", "tap Pocket"));
            Assert.Contains("Insufficient lorbetra credit", phone.Do("tap Confirm"));
            Assert.Contains("== page TopupPage", phone.Do("tap OK"));
            // Nothing is stored, and the end time and credit are unchanged.
            Assert.Empty(api.State.Extensions);
            Assert.Equal(end, rental.EndTime);
            Assert.Equal(100, api.State.Users[Me].Credit);

            // While the renter is on the top-up page, the rental's end moves into the past.
            rental.EndTime = DateTime.UtcNow.AddMinutes(-5);
            // The renter topped up 200 meanwhile. Back on the extension page, it checks the rental and the credit again.
            api.State.Users[Me].Credit = 300;
            Assert.Contains("This booking cannot be extended", phone.Do("back"));
            string back = phone.Do("answer Ok");
            // Back on the page, 300 - 100 still held leaves 200.00, enough to clear the warning.
            Assert.Contains("Label \"200.00\"", back);
            Assert.DoesNotContain("Not enough pocket money", back);
        }

        [Fact]
        public async Task APastTripShowsItsJourneyAndCanStillBeRated()
        {
            var rental = Accepted(api, 1, 15);
            // RequestStatus 3 puts the trip under History as Completed.
            rental.RequestStatus = 3;
            rental.ExtensionFee = 12;
            var start = new PhotoMoment { Id = 500, RentalId = rental.Id, Moment = 3, Mileage = 12345, Username = Me };
            var end = new PhotoMoment { Id = 501, RentalId = rental.Id, Moment = 2, Mileage = 12500, Username = Me };
            api.State.PhotoMoments.AddRange(new[] { start, end });
            await using var phone = await SignedIn(api);

            string journey = phone.Do("tap TripsLayout", "tap History", "pick Completed");
            Assert.Contains("== page JourneyDetailsPage", journey);
            Assert.Contains("Label \"Perodua Myvi 9001 2021\"", journey);
            Assert.Contains("Label \"Car park 9001, Kuala Lumpur\"", journey);
            // 155 is the distance taken from the two moments' mileages: 12500 - 12345.
            Assert.Contains("Label \"155\"", journey);
            Assert.Contains("Label \"72\"", journey);

            string rate = phone.Do("tap Rate your experience");
            Assert.Contains("== page RenterWriteReviewPage", rate);
            // A review started from the journey page offers no Skip.
            Assert.DoesNotContain("Skip", rate);
        }
    }
}
