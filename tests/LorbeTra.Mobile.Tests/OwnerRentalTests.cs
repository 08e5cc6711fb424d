/*
 * These are end-to-end tests of the car owner's side of a rental, run against an in-memory backend
 * and a scripted phone. Each test seeds users, a car and rentals straight into `api.State` through
 * `Parties`, `Booking` and `Accepted`, then signs the owner in. It drives the screens with text
 * commands and checks both the rendered screen text and the backend records the app changed. Where
 * the other party or the back office would act, a test moves the story on by setting
 * `RentalStatus` directly and then reloading the screen. The tests that begin with
 * `NetworkFailsAsync` check that requests failing mid-flight leave each screen usable.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The owner's side of a rental: requests, accepting and rejecting, the handover, the live rental, taking the car back and complaints.</summary>
    public class OwnerRentalTests : BackendTest
    {
        /// <summary>
        /// The renter's name as the screens render it; it must match the number `Parties` registers
        /// for the renter, or every `Assert.Contains(Guest, …)` fails.
        /// </summary>
        const string Guest = "User 60199999999";

        /// <summary>The owner, a renter and the owner's car, open for rent every day around the clock.</summary>
        static (User Owner, User Renter, Car Car) Parties(ApiServer api)
        {
            // The owner is registered first and lists car 9002 at 3.15, 101.69; the runner ETA
            // test measures its distance from that point.
            var owner = Backend.Registered(api, "60123456789");
            var renter = Backend.Registered(api, "60199999999");
            var car = Backend.Listed(api, owner, 9002, 3.1500, 101.6900);
            car.TimeFrom = DateTime.Today;
            // The window runs from today's midnight to 23:59 on the thirtieth day after, so the
            // rentals these tests start within a few hours of now fall inside it.
            car.TimeTo = DateTime.Today.AddDays(30).AddHours(23).AddMinutes(59);
            return (owner, renter, car);
        }

        /// <summary>The renter's paid booking of the car; pickup and return 1 self, 2 delivered to the renter's address.</summary>
        static Rental Booking(ApiServer api, Car car, User renter, int id, int requestStatus, int pickup, int ret)
        {
            // `requestStatus` is stored as given; in these tests 0 shows as Pending, 1 as
            // accepted, 2 as rejected and 3 as Completed.
            var rental = Backend.Booked(api, car, renter, id, requestStatus);
            rental.PickupMethod = pickup;
            rental.ReturnMethod = ret;
            // Set one day back so that every booking already exists before any start time the
            // tests choose.
            rental.BookingMadeTime = DateTime.Now.AddDays(-1);
            // A delivered leg needs an address, so location 7001 is added only when either leg is
            // 2; a self pickup with a self return stores no location.
            if (pickup == 2 || ret == 2)
            {
                // The screens join `Address` and `StateName`, so this record shows as "1 Jalan
                // Tamu, Kuala Lumpur".
                api.State.Locations.Add(new Location { Id = 7001, Latitude = 3.2, Longitude = 101.7, Address = "1 Jalan Tamu", StateId = 14, StateName = "Kuala Lumpur", Username = renter.Username });
                // Both legs use the same location, so one record serves delivery, collection and
                // the runner's return trip.
                rental.ReceiveLocationId = rental.ReturnLocationId = 7001;
            }
            return rental;
        }

        /// <summary>An accepted booking starting in the given minutes, at the given step of its handover and return (RentalStatus).</summary>
        static Rental Accepted(ApiServer api, Car car, User renter, int id, int pickup, int ret, int minutes, int status, int? delivery = null, int? collection = null)
        {
            // Request status 1 marks the booking as accepted, so it lists under ongoing rentals
            // instead of requests.
            var rental = Booking(api, car, renter, id, 1, pickup, ret);
            // A negative `minutes` puts the start in the past; with -300 the start is five hours
            // ago and `EndTime` is now, and with -60 the rental has four hours left.
            rental.StartTime = DateTime.Now.AddMinutes(minutes);
            rental.EndTime = rental.StartTime.AddHours(5);
            rental.RentalStatus = status;
            // For rental 9102 the code is "QR9102", so it can never equal the "QR0000" that the
            // live-rental test scans as a wrong code.
            rental.QRCode = "QR" + id;
            // As the delivery test shows, 1 means the owner takes the car and 2 means a runner
            // does; null leaves the leg unchosen.
            rental.DeliveryOption = delivery;
            rental.ReturnOption = collection;
            return rental;
        }

        /// <summary>The text of the QR code on the screen, as the other party's camera reads it.</summary>
        static string ShownQr(DeviceHost phone) => phone.Loop.Invoke(() => Qr(Xamarin.Forms.Application.Current.MainPage));

        /// <summary>
        /// This searches depth-first: a barcode view yields its `BarcodeValue`, and any other
        /// element yields the last non-null result among its logical children. A leaf with no
        /// barcode yields null, because `LastOrDefault` over an empty sequence returns null.
        /// </summary>
        static string Qr(Xamarin.Forms.Element element) => element is ZXing.Net.Mobile.Forms.ZXingBarcodeImageView view ? view.BarcodeValue
            : ((Xamarin.Forms.IElementController)element).LogicalChildren.Select(Qr).LastOrDefault(x => x != null);

        /// <summary>Allows the permission prompts on the screen, one after another.</summary>
        static string Granted(DeviceHost phone, string screen)
        {
            // Each `grant` returns the next screen, so several prompts in a row are all allowed. A
            // screen that isn't a prompt comes back unchanged, which lets callers wrap any tap in
            // `Granted`.
            while (screen.StartsWith("== permission"))
            {
                screen = phone.Do("grant");
            }
            return screen;
        }

        /// <summary>Opens the owner's ongoing rental from all my rentals.</summary>
        static string Ongoing(DeviceHost phone) => phone.Do("tap SwitchCircle", "tap ViewAllRentalsLabel", "pick Perodua");

        /// <summary>Scans the given text as the QR code the camera sees.</summary>
        static string Scan(DeviceHost phone, string text) => phone.Do("type ScanText = " + text, "tap ScanButton");

        /// <summary>Takes the ten handover photos (camera allowed at the first) and types the mileage.</summary>
        static string TakePhotos(DeviceHost phone, string mileage)
        {
            // The camera prompt appears only at the first photo, so only that tap goes through
            // `Granted`. The ten taps after it include the mileage entry, which leaves the app on
            // the photo page without submitting.
            Granted(phone, phone.Do("tap Front"));
            return phone.Do("tap Rear", "tap Left", "tap Right", "tap Dashboard", "tap Rear seat",
            "tap Front seat", "tap Wind screen", "tap Meter", "tap Fuel", "type MileageEntry = " + mileage);
        }

        [Fact]
        public async Task TheOwnerReviewsARequestWithTheGuestsProfileAndSeesACompletedRentalsEarningsAfterThePlatformFee()
        {
            // Booking 9102 is pending and 9104 is completed, both on the owner's car; rental 9103
            // is on another owner's car 9003, so it counts for the renter's profile but never
            // shows in this owner's lists.
            var (me, renter, car) = Parties(api);
            Booking(api, car, renter, 9102, 0, 1, 1);
            Booking(api, car, renter, 9104, 3, 1, 1);
            var other = Backend.Registered(api, "60177777777");
            Backend.Booked(api, Backend.Listed(api, other, 9003, 3.1500, 101.6900), renter, 9103, 3);
            // This is the only review about the renter, written by the other host, so the profile
            // average is exactly 4.0. The two completed rentals, 9104 and 9103, give "2 Trip(s)".
            api.State.Reviews.Add(new Review { RentalId = 9103, CarId = 9003, Username = other.Username, AboutUsername = renter.Username, IsByHost = true, Rating = 4, Text = "Clean return", CreatedAt = DateTime.UtcNow });
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string home = phone.Do("tap SwitchCircle");
            // The renter's name must appear on the home screen's request card, between that card
            // and the all-rentals label.
            Assert.Contains(Guest, Backend.Section(home, "RentalRequestCard", "ViewAllRentalsLabel"));

            string list = phone.Do("tap ViewAllRequestLabel");
            // Only the pending 9102 is a request; the completed 9104 stays out of the requests
            // list.
            Assert.Contains("requestLV CollectionView (1 item)", list);
            Assert.Contains(Guest, list);
            Assert.Contains("Self-pick up", list);

            string details = phone.Do("pick Perodua");
            Assert.Contains("== page RentalRequestDetailsPage", details);
            Assert.Contains("Label \"Pending\"", details);
            Assert.Contains("Button \"Accept booking\"", details);

            string profile = phone.Do("tap Guest profile");
            Assert.Contains("== page ListGuestProfilePage", profile);
            Assert.Contains("Label \"4.0 Rating Average\"", profile);
            Assert.Contains("Label \"2 Trip(s) in Lorbetra\"", profile);
            Assert.Contains("Label \"Clean return\"", profile);
            Assert.Contains("Label \"Clean return\"", phone.Do("tap See all reviews"));

            // The completed rental's fees are the owner's after the platform's 15%: RM60 less RM9.
            string completed = phone.Do("back", "back", "back", "back", "tap RequestCard");
            Assert.Contains("Label \"Completed\"", completed);
            Assert.DoesNotContain("Accept booking", completed);
            // 60 less 15% is 60 − 9 = 51, shown with two decimals; a completed rental offers no
            // Accept button.
            Assert.Contains("Label \"Total earnings\"\n- Label \"51.00\"", completed);
        }

        [Fact]
        public async Task AcceptingASelfPickupStoresTheInstructionsAndTheRenterIsTold()
        {
            var (me, renter, car) = Parties(api);
            var rental = Booking(api, car, renter, 9102, 0, 1, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // The remarks are typed before accepting, because the accept call is what stores them
            // on the rental.
            phone.Do("tap SwitchCircle", "tap RentalRequestCard", "type HostCollectRemarksEditor = Key at the guardhouse");
            string confirm = phone.Do("tap Accept booking");
            Assert.Contains("Confirm accept booking", confirm);
            // Answering No to the confirmation must leave the booking pending, both on screen and
            // in the backend.
            Assert.Contains("Label \"Pending\"", phone.Do("tap No"));
            Assert.Equal(0, rental.RequestStatus);

            string accepted = phone.Do("tap Accept booking", "tap Yes");
            Assert.Contains("== page OwnerAcceptBookingPage", accepted);
            Assert.Equal(1, rental.RequestStatus);
            Assert.Equal("Key at the guardhouse", rental.HostCollectRemarks);
            // Accepting must give the rental a QR code, which the renter later uses for the
            // handover.
            Assert.NotNull(rental.QRCode);
            Assert.Contains(api.State.Notifications, n => n.Username == renter.Username && n.Title == "Booking accepted");
            Assert.Contains("== page GuestPickupDetailsPage", phone.Do("tap Go booking details"));
        }

        [Fact]
        public async Task AcceptingADeliveryNeedsAMethodEachWayAndStoresTheOwnerAndTheRunnersShares()
        {
            var (me, renter, car) = Parties(api);
            // Both legs are 2, delivered, so accepting leads to the method page instead of a
            // simple confirmation.
            var rental = Booking(api, car, renter, 9102, 0, 2, 2);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string methods = phone.Do("tap SwitchCircle", "tap RentalRequestCard", "tap Accept booking");
            Assert.Contains("== page DeliverCollectMethodPage", methods);
            // No method is preselected; the empty radio mark "( )" followed by a newline proves
            // the runner option is unchecked.
            Assert.Contains("dasherDeliverCB RadioButton ( )\n", methods);
            Assert.Contains("Delivery method required", phone.Do("tap Confirm booking details"));
            // Each leg is checked in turn: the delivery method first, and only once that is set
            // the collect method.
            Assert.Contains("Collect method required", phone.Do("answer Ok", "tap selfDeliverCB", "tap Confirm booking details"));
            Assert.Equal(0, rental.RequestStatus);

            string accepted = phone.Do("answer Ok", "tap dasherCollectCB", "tap Confirm booking details", "tap Confirm");
            Assert.Contains("== page OwnerAcceptBookingPage", accepted);
            Assert.Equal(1, rental.RequestStatus);
            // Choosing the owner's own delivery stores 1 and the runner collection stores 2, the
            // same codes `Accepted` takes as `delivery` and `collection`.
            Assert.Equal(1, rental.DeliveryOption);
            Assert.Equal(2, rental.ReturnOption);
            Assert.Contains("== page OwnerDeliveryDetailsPage", phone.Do("tap Go booking details"));
        }

        [Fact]
        public async Task RejectingARequestNeedsThePenaltyNoticeAndRefundsTheRenter()
        {
            var (me, renter, car) = Parties(api);
            var rental = Booking(api, car, renter, 9102, 0, 1, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string notice = phone.Do("tap SwitchCircle", "tap RentalRequestCard", "tap Reject booking");
            // Rejecting must first show the penalty notice, and backing out of it leaves the
            // request pending.
            Assert.Contains("== popup PenaltyPopupPage", notice);
            Assert.Contains("== page RentalRequestDetailsPage", phone.Do("tap Back"));
            Assert.Equal(0, rental.RequestStatus);

            string rejected = phone.Do("tap Reject booking", "tap Proceed");
            Assert.Contains("== page OwnerRejectBookingPage", rejected);
            Assert.Contains("Rejected booking", rejected);
            Assert.Equal(2, rental.RequestStatus);
            // The refund puts 60 in the renter's credit, the same 60 that gives the owner's 51.00
            // after the fee in the earnings test.
            Assert.Equal(60, renter.Credit);
            Assert.Contains(api.State.Notifications, n => n.Username == renter.Username && n.Title == "Booking rejected");
        }

        [Fact]
        public async Task AllRentalsListsOngoingUpcomingAndCompletedAndEachOpensThePageForItsStatus()
        {
            var (me, renter, car) = Parties(api);
            // Three rentals, one for each tab: 9101 pending, 9102 accepted and starting in 30
            // minutes, and 9103 completed with request status 3 and rental status 15.
            Booking(api, car, renter, 9101, 0, 1, 1);
            Accepted(api, car, renter, 9102, 1, 1, 30, 1);
            Booking(api, car, renter, 9103, 3, 1, 1).RentalStatus = 15;
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string ongoing = phone.Do("tap SwitchCircle", "tap ViewAllRentalsLabel");
            Assert.Contains("onGoingLV CollectionView (1 item)", ongoing);
            Assert.Contains("Please ready car", ongoing);
            // An accepted self pickup that has not started opens the pickup details page and not
            // the request page.
            Assert.Contains("== page GuestPickupDetailsPage", phone.Do("pick Perodua"));

            string upcoming = phone.Do("back", "tap Upcoming");
            Assert.Contains("UpcomingLV CollectionView (1 item)", upcoming);
            // The pending request lists under Upcoming and opens the request details with Accept,
            // so the page is chosen by the rental's status and not by the tab it came from.
            Assert.Contains("Label \"Pending\"", upcoming);
            string pending = phone.Do("pick Perodua");
            Assert.Contains("== page RentalRequestDetailsPage", pending);
            Assert.Contains("Button \"Accept booking\"", pending);

            string completed = phone.Do("back", "tap Completed");
            Assert.Contains("CompletedLV CollectionView (1 item)", completed);
            string details = phone.Do("pick Perodua");
            Assert.Contains("Label \"Completed\"", details);
            Assert.Contains("Label \"Total earnings\"\n- Label \"51.00\"", details);
        }

        [Fact]
        public async Task ASelfPickupHandoverShowsTheQrForTheRenterThenThePhotosStartTheSession()
        {
            var (me, renter, car) = Parties(api);
            var rental = Accepted(api, car, renter, 9102, 1, 1, 30, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string qr = phone.Do("tap SwitchCircle", "tap Please ready car", "tap Show QR Code");
            Assert.Contains("== page DropOffQrCodePage", qr);
            // The code on screen must be exactly the rental's stored code, or the renter's scan
            // would not match.
            Assert.Equal(rental.QRCode, ShownQr(phone));
            // Not before the renter has scanned it.
            Assert.Contains("Not allow proceed", phone.Do("tap Next"));
            phone.Do("tap Ok");
            // Status 5 stands for the renter's scan; once it is set, the next tap of Next is
            // allowed through.
            rental.RentalStatus = 5;

            string photos = phone.Do("tap Next");
            Assert.Contains("== page UploadCarPicturesPage", photos);
            TakePhotos(phone, "12000");
            Assert.Contains("Confirm submission", phone.Do("tap Next"));
            string session = phone.Do("tap Confirm");
            Assert.Contains("== page RentalSessionPage", session);
            Assert.Contains("Your car being rented", session);
            // Submitting the photos moves the rental from 5 to 6 and opens the live session page.
            Assert.Equal(6, rental.RentalStatus);
            var moment = Assert.Single(api.State.PhotoMoments, m => m.RentalId == rental.Id);
            // Moment 0 is the pickup record: it holds the typed mileage as a number and all ten
            // photos.
            Assert.Equal(0, moment.Moment);
            Assert.Equal(12000, moment.Mileage);
            Assert.Equal(10, moment.Photos.Count);
        }

        [Fact]
        public async Task TheQrIsOfferedOnlyWithinAnHourOfTheStartAndTheHandoverNeedsEveryPhotoAndTheMileage()
        {
            var (me, renter, car) = Parties(api);
            // Rental 9101 starts in two hours and is outside the one-hour window; 9102 starts in
            // 45 minutes and is inside it.
            Accepted(api, car, renter, 9101, 1, 1, 120, 1);
            var soon = Accepted(api, car, renter, 9102, 1, 1, 45, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // The second item in the ongoing list is the two-hour rental, as the refusal shows,
            // and Ok returns to its details page.
            string early = phone.Do("tap SwitchCircle", "tap ViewAllRentalsLabel", "pick onGoingLV = #2", "tap Show QR Code");
            Assert.Contains("Not able to start", early);
            Assert.Contains("== page GuestPickupDetailsPage", phone.Do("tap Ok"));

            phone.Do("back", "pick onGoingLV = #1", "tap Show QR Code");
            soon.RentalStatus = 5;
            Assert.Contains("== page UploadCarPicturesPage", phone.Do("tap Next"));
            // A mileage of "0" counts as not filled in, so the first Next stops at the
            // required-field message.
            TakePhotos(phone, "0");
            Assert.Contains("Fillin required field", phone.Do("tap Next"));
            // Clearing the front photo, even with a valid mileage, blocks the handover at the
            // photo check. Nothing is stored and the status stays at 5, so neither check has a
            // partial effect.
            Assert.Contains("Please upload required photos", phone.Do("tap Ok", "tap clear_exterior_front", "type MileageEntry = 12000", "tap Next"));
            Assert.Empty(api.State.PhotoMoments);
            Assert.Equal(5, soon.RentalStatus);
        }

        [Fact]
        public async Task DeliveringTheCarThemselvesTheOwnerDepartsArrivesAndShowsTheQrForTheRenter()
        {
            var (me, renter, car) = Parties(api);
            // Delivery option 1 means the owner drives the car to the renter's address, location
            // 7001, before the handover.
            var rental = Accepted(api, car, renter, 9102, 2, 1, 30, 1, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string details = Ongoing(phone);
            Assert.Contains("== page OwnerDeliveryDetailsPage", details);
            Assert.Contains("1 Jalan Tamu, Kuala Lumpur", details);
            Assert.Contains("Confirmation of departure", phone.Do("tap I have departed"));
            string departed = phone.Do("tap Confirm");
            Assert.Contains("btnScanQR Button \"I have arrived\"", departed);
            Assert.Equal(4, rental.RentalStatus);

            Assert.Contains("== page DropOffQrCodePage", phone.Do("tap I have arrived"));
            Assert.Equal(rental.QRCode, ShownQr(phone));
            rental.RentalStatus = 5;
            Assert.Contains("== page UploadCarPicturesPage", phone.Do("tap Next"));
        }

        [Fact]
        public async Task TheRunnersDeliveryShowsItsStatusAsItMovesOnAndTheQrForTheRunner()
        {
            var (me, renter, car) = Parties(api);
            // A runner takes the car both ways, so the owner sees the runner's status page and no
            // handover photos.
            var rental = Accepted(api, car, renter, 9102, 2, 2, 30, 1, 2, 2);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string finding = Ongoing(phone);
            Assert.Contains("== page DasherStatusPage", finding);
            Assert.Contains("Finding runner", finding);

            // The back office's runner takes the job, then sets off to the owner.
            rental.RentalStatus = 2;
            // Going back, refreshing the list and opening the rental again is how the page picks
            // up a status changed behind the app.
            string found = phone.Do("back", "tap Refresh", "pick Perodua");
            Assert.Contains("Runner found", found);
            rental.RentalStatus = 3;
            string coming = phone.Do("back", "tap Refresh", "pick Perodua");
            Assert.Contains("Runner is coming", coming);
            // The runner receives the car with the same QR page and code that a renter scanning at
            // pickup would see.
            Assert.Contains("== page DropOffQrCodePage", phone.Do("tap Show qr code"));
            Assert.Equal(rental.QRCode, ShownQr(phone));

            // The session over, the runner sets off back with the car: 1.5 to 3 minutes a kilometre from then.
            rental.RentalStatus = 12;
            // The log time is in UTC and is turned into local time for the check; the ETA is
            // counted from this moment, not from when the page loads.
            var left = rental.StatusLog[12] = DateTime.UtcNow;
            // The distance is from the car's listed spot to location 7001, about 5.7 km. At 1.5
            // and 3 minutes a kilometre, the window is about 8.5 to 17 minutes after leaving,
            // shown as 12-hour clock times.
            double km = Xamarin.Essentials.Location.CalculateDistance(3.15, 101.69, 3.2, 101.7, Xamarin.Essentials.DistanceUnits.Kilometers);
            string returning = phone.Do("back", "tap Refresh", "pick Perodua");
            Assert.Contains($"ETA {left.ToLocalTime().AddMinutes(km * 1.5):hh:mm tt} - {left.ToLocalTime().AddMinutes(km * 3):hh:mm tt}", returning);
        }

        [Fact]
        public async Task AtTheRentersDropOffPhotosTheReturnLegNotThePickupLegChoosesTheOwnersScreen()
        {
            var (me, renter, car) = Parties(api);
            // Brought by a runner, brought back by the renter.
            Accepted(api, car, renter, 9102, 2, 1, -300, 14, 2);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // Both ways in, the home card's Upload photos and the list entry, must open the same
            // damages page.
            Assert.Contains("== page UploadCarDamagesPage", phone.Do("tap SwitchCircle", "tap Upload photos"));
            Assert.Contains("== page UploadCarDamagesPage", phone.Do("back", "tap ViewAllRentalsLabel", "pick Perodua"));
        }

        [Fact]
        public async Task WhenTheNetworkFailsMidRequestTheHandoverAndTheRentalsListStayUsable()
        {
            var (me, renter, car) = Parties(api);
            Accepted(api, car, renter, 9102, 1, 1, 30, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            Assert.Contains("== page DropOffQrCodePage", phone.Do("tap SwitchCircle", "tap ViewAllRentalsLabel", "pick Perodua", "tap Show QR Code"));
            // From here on the backend requests fail; the QR page is already open, so only calls
            // made after this point are tested.
            await NetworkFailsAsync();

            // The handover's Next asks again at each tap.
            string next = phone.Do("tap Next");
            Assert.DoesNotContain("* crash", next);
            Assert.Contains("Not allow proceed", next);
            Assert.Contains("Connection time out", phone.Do("tap Ok"));
            // A second Next gives the same pair of messages, which shows the status is asked for
            // again and not cached.
            Assert.Contains("Not allow proceed", phone.Do("tap Ok", "tap Next"));

            // A rental of the list opens nothing, and its loading popup goes.
            string rental = phone.Do("tap Ok", "tap Ok", "back", "pick Perodua");
            // With the details request failing, the list stays on screen instead of opening an
            // empty page.
            Assert.Contains("== page AllRentalPage", rental);
            Assert.DoesNotContain("* crash", rental);
        }

        [Fact]
        public async Task WhenTheNetworkFailsMidRequestTheListOfRequestsTellsOfIt()
        {
            var (me, renter, car) = Parties(api);
            Booking(api, car, renter, 9101, 0, 1, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle");
            await NetworkFailsAsync();

            string requests = phone.Do("tap ViewAllRequestLabel");
            Assert.DoesNotContain("* crash", requests);
            Assert.Contains("Connection time out", requests);
        }

        [Fact]
        public async Task OnAnIPhoneTheRentalsListThatFailsMidRequestEndsItsLoadingAndSoDoesItsRefresh()
        {
            var (me, renter, car) = Parties(api);
            Accepted(api, car, renter, 9102, 1, 1, 30, 1);
            // The third argument runs the phone as iOS, whose list and refresh loading handling is
            // what this test checks.
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone(), "iOS");
            phone.SignIn(me);
            phone.Do("tap SwitchCircle");
            await NetworkFailsAsync();

            Assert.Contains("Connection time out", phone.Do("tap ViewAllRentalsLabel"));
            // After the error is dismissed, nothing on screen may still be shown as running, both
            // after the first load and after a manual refresh.
            Assert.DoesNotContain("running", phone.Do("tap Ok"));
            string refreshed = phone.Do("tap Refresh");
            Assert.DoesNotContain("* crash", refreshed);
            Assert.Contains("Connection time out", refreshed);
            Assert.DoesNotContain("running", phone.Do("tap Ok"));
        }

        [Fact]
        public async Task TheOwnerWatchesTheLiveRentalAndReceivesTheCarByScanningTheRentersQr()
        {
            var (me, renter, car) = Parties(api);
            // The rental started an hour ago and is at status 10, the live session, where the
            // owner has nothing to do yet, so no Proceed button shows.
            var rental = Accepted(api, car, renter, 9102, 1, 1, -60, 10);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string live = Ongoing(phone);
            Assert.Contains("== page RentalSessionPage", live);
            Assert.Contains("Your car being rented", live);
            Assert.Contains(Guest, live);
            Assert.DoesNotContain("Button \"Proceed\"", live);

            // The renter ends the rental and brings the car back.
            rental.RentalStatus = 11;
            string returning = phone.Do("back", "tap Refresh", "pick Perodua");
            Assert.Contains("Guest returning car", returning);
            // Proceed opens the camera scanner, and its permission prompt has to be granted first.
            Granted(phone, phone.Do("tap Proceed"));
            string wrong = Scan(phone, "QR0000");
            Assert.Contains("Invalid QR code", wrong);
            // A wrong code is refused with a message and the rental stays at 11.
            Assert.Equal(11, rental.RentalStatus);

            phone.Do("answer Ok", "tap Proceed");
            string damages = Scan(phone, rental.QRCode);
            Assert.Contains("== page UploadCarDamagesPage", damages);
            // Scanning the rental's own code moves it from 11 to 13 and opens the return
            // inspection.
            Assert.Equal(13, rental.RentalStatus);
        }

        [Fact]
        public async Task CollectingTheCarTheOwnerConfirmsThenScansTheRentersQr()
        {
            var (me, renter, car) = Parties(api);
            // The return leg is 2, delivered, with collection option 1, so the owner travels to
            // location 7001 to take the car back.
            var rental = Accepted(api, car, renter, 9102, 1, 2, -300, 11, null, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string pickup = Ongoing(phone);
            Assert.Contains("== page OwnerPickupDetailsPage", pickup);
            Assert.Contains("1 Jalan Tamu, Kuala Lumpur", pickup);
            Assert.Contains("Confirm retrieve car", phone.Do("tap Scan qr code"));
            Assert.Contains("== page OwnerPickupDetailsPage", phone.Do("tap No"));

            // "Confirm #2" taps the second control labelled Confirm, the one in the retrieve
            // dialog; the scanner then needs the camera permission.
            Granted(phone, phone.Do("tap Scan qr code", "tap Confirm #2"));
            string damages = Scan(phone, rental.QRCode);
            Assert.Contains("== page UploadCarDamagesPage", damages);
            Assert.Equal(13, rental.RentalStatus);
        }

        [Fact]
        public async Task TheReturnInspectionStoresTheDamagePhotosAndEndsTheSession()
        {
            var (me, renter, car) = Parties(api);
            // Status 14 is the point where the inspection can end the rental outright.
            var rental = Accepted(api, car, renter, 9102, 1, 1, -300, 14);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string inspection = Ongoing(phone);
            Assert.Contains("== page UploadCarDamagesPage", inspection);
            // End session starts disabled and turns on once one damage photo is taken; the photo's
            // permission prompt is granted on the way.
            Assert.Contains("Button \"End session\" [tap] (disabled)", inspection);
            string photo = Granted(phone, phone.Do("tap ic_camera"));
            Assert.Contains("Button \"End session\" [tap]\n", photo);
            Assert.Contains("Sure to submit", phone.Do("tap End session"));
            string ended = phone.Do("tap Confirm");
            Assert.Contains("== page EndSessionPage", ended);
            Assert.Contains("Session ended", ended);
            // Ending at 14 moves the rental to 15 and the request to 3, the completed state the
            // earnings and list tests seed.
            Assert.Equal(15, rental.RentalStatus);
            Assert.Equal(3, rental.RequestStatus);
            var moment = Assert.Single(api.State.PhotoMoments, m => m.RentalId == rental.Id);
            // One moment marked as damaged holds the single inspection photo.
            Assert.True(moment.IsDamaged);
            Assert.Single(moment.Photos);
        }

        [Fact]
        public async Task SkippingTheInspectionEndsTheSessionOnlyOnceTheRenterHasLeftTheCar()
        {
            var (me, renter, car) = Parties(api);
            // The same skip at status 14, as in the report test, leads on to the end page; here
            // status 13 shows that skipping alone does not complete the rental.
            var rental = Accepted(api, car, renter, 9102, 1, 1, -300, 13);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            Assert.Contains("== page UploadCarDamagesPage", Ongoing(phone));
            Assert.Contains("Sure to skip", phone.Do("tap Skip"));
            Assert.Contains("== page UploadCarDamagesPage", phone.Do("tap Cancel"));
            string ended = phone.Do("tap Skip", "tap Confirm");
            Assert.Contains("== page EndSessionPage", ended);
            // The renter's drop-off photos are not in yet, so the rental stays open.
            Assert.Equal(13, rental.RentalStatus);
            Assert.Equal(1, rental.RequestStatus);
        }

        [Fact]
        public async Task AReportNeedsADescriptionAndIsStoredWithItsPhoto()
        {
            var (me, renter, car) = Parties(api);
            var rental = Accepted(api, car, renter, 9102, 1, 1, -300, 14);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            // This skips the inspection of a rental at status 14 to reach the end page, where the
            // report button is.
            phone.Do("tap SwitchCircle", "tap ViewAllRentalsLabel", "pick Perodua", "tap Skip", "tap Confirm");

            string report = phone.Do("tap Make a report");
            Assert.Contains("== page HostComplaintPage", report);
            Assert.Contains("Please enter desc", phone.Do("tap Submit report"));
            // An empty description is refused before anything is sent, so no complaint exists.
            Assert.Empty(api.State.Complaints);

            Granted(phone, phone.Do("answer Ok", "type Enter desc = Returned with a dented bumper", "tap ic_camera"));
            string submitted = phone.Do("tap Submit report");
            Assert.Contains("Complaint is submitted", submitted);
            var complaint = Assert.Single(api.State.Complaints);
            Assert.Equal(rental.Id, complaint.RentalId);
            Assert.Equal("Returned with a dented bumper", complaint.Problems);
            // The single photo goes in with the complaint, and the rental records that its owner
            // has reported it.
            Assert.Single(complaint.PhotoUrls);
            Assert.True(rental.IsOwnerReported);
        }
    }
}
