/*
 * Drives the app through a car owner's listing flows on a DeviceHost and checks both the screen
 * text and the backend state those flows change. Each test seeds api.State through Verified,
 * Complete and Rejected, starts a phone against api.Address and signs in. It then sends text
 * commands such as tap, type, pick, grant and back, and each call returns the resulting screen.
 * Assertions read that text, sometimes cut down with Backend.Section or Item. They also read the
 * same Car and User objects the helpers created, and the tests show changes made through the app
 * appearing on those objects.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The owner's listing jobs: the host dashboard, listing a new car, my cars, fixing a rejected listing and
    /// managing an approved one.</summary>
    public class ListingTests : BackendTest
    {
        /// <summary>A registered owner whose identity check (KYC) was approved.</summary>
        static User Verified(ApiServer api, string phone)
        {
            // Starts from Backend.Registered and sets the flags the owner pages check. The KYC
            // gate test uses Registered alone, without these flags, and is refused at Add car.
            var user = Backend.Registered(api, phone);
            user.IsPersonalDetailsSubmitted = true;
            user.IsVerified = true;
            // The licence expiry is two years past the current UTC time, so it is still valid
            // whenever the tests run.
            user.LicenseExpiryDate = DateTime.UtcNow.AddYears(2);
            // The bytes are stored under the same name that ends the URL on the next line, filed
            // as document key 7. The new-car test removes that key to sign in with no profile
            // picture.
            api.State.Files["selfie.jpg"] = new byte[] { 1, 2, 3 };
            user.Documents[7] = api.Address + "files/selfie.jpg";
            return user;
        }

        /// <summary>The owner's car with its documents and a photo, as the listing wizard leaves it.</summary>
        static Car Complete(ApiServer api, User owner, int id, int reviewStatus)
        {
            // Each car from here sits at the same coordinates. The tests find these cars by
            // display names that carry the id, such as the one ending in 9001 2021.
            var car = Backend.Listed(api, owner, id, 3.1500, 101.6900);
            // The my-cars test shows review status 0, 1 and 2 as Pending, Approved and Rejected in
            // the list.
            car.ReviewStatus = reviewStatus;
            // One file per car id backs every document and photo URL of that car, so cars with
            // different ids never share a file key.
            api.State.Files["car" + id + ".png"] = new byte[] { 1 };
            // Types 1 to 3 are what the first documents page leaves after its three uploads, as
            // the new-car test asserts once the grant, road tax and insurance note are in.
            for (int type = 1; type <= 3; type++)
                car.Documents.Add(new CarPhoto { Type = type, Url = api.Address + "files/car" + id + ".png" });
            // Only the type-12 photo is added, so a car from here has 1 photo, not the 10 a
            // finished photos page leaves. That is why it still counts as missing its photos in
            // some flows.
            car.Photos.Add(new CarPhoto { Type = 12, Url = api.Address + "files/car" + id + ".png" });
            return car;
        }

        /// <summary>The owner's rejected Perodua Axia (model 2), complete but for its grant.</summary>
        static Car Rejected(ApiServer api, User owner)
        {
            // Review status 2 makes the car rejected, so picking it in my cars opens its
            // checklist. The two tuple lines then set the model, plate, mileage, reject reason and
            // the other details the checklist steps show back.
            var car = Complete(api, owner, 9005, 2);
            (car.ModelId, car.ModelName, car.PlateNumber, car.BodyType, car.CurrentMileage, car.RejectReason) = (2, "Axia", "WXA9005", 3, 5000, "Blurry grant");
            (car.SeaterType, car.Transmission, car.PetroType, car.WheelDriveType, car.InsuranceProvider, car.SumInsured) = (2, 2, 1, 1, 4, 30000);
            // Road tax expires on 31 March of next year, so it is in the future; the road-tax test
            // checks that this year survives a refused edit.
            car.RoadTaxExpiredAt = new DateTime(DateTime.Today.Year + 1, 3, 31);
            // Dropping the type-1 document leaves the grant as the only missing upload, which the
            // rejected-listing test then supplies by camera.
            car.Documents.RemoveAll(d => d.Type == 1);
            // Nine more types reuse the first photo's URL, so with type 12 the car has 10 photos,
            // the count a finished photos page produces.
            car.Photos.AddRange(new[] { 1, 2, 3, 4, 5, 6, 8, 9, 11 }.Select(t => new CarPhoto { Type = t, Url = car.Photos[0].Url }));
            return car;
        }

        /// <summary>Types the four digits of a code into the OTP page's boxes and submits it.</summary>
        static string[] EnterOtp(string code) => code.Select((d, i) => "type entry" + (i == 0 ? "" : i.ToString()) + " = " + d).Append("tap Next").ToArray();

        /// <summary>The lines of the list item that shows the text, up to the next item.</summary>
        static string Item(string screen, string text)
        {
            // Takes the first occurrence, so the text must single out one item. A miss fails with
            // the whole screen in the message.
            int start = screen.IndexOf(text);
            Assert.True(start >= 0, text + " is not on the screen:\n" + screen);
            // The item ends where the next " item " marker starts, and the last item runs to the
            // end of the screen. With screen "A Approved item B Rejected" and text "A", start is 0
            // and end is 10, giving "A Approved".
            int end = screen.IndexOf(" item ", start);
            return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
        }

        /// <summary>
        /// Ten angles in the order the photos page is filled. TakeAngles turns each into three
        /// commands, so it yields 30.
        /// </summary>
        static readonly string[] Angles = { "coverPhoto", "exterior_front", "exterior_left", "exterior_rear", "exterior_right", "interior_dashboard", "interior_rearseat", "interior_driverseat", "instrument_panel", "boot" };

        /// <summary>A photo from the gallery for each angle that the photos page asks for.</summary>
        static string[] TakeAngles() => Angles.SelectMany(a => new[] { "tap " + a, "tap Proceed", "tap Select photo" }).ToArray();

        /// <summary>
        /// One car gets three bookings from one renter so each dashboard section has an entry. They
        /// are an upcoming one, an ongoing one, and one booked with 3 as its last argument that the
        /// Completed section is expected to show.
        /// </summary>
        [Fact]
        public async Task HostDashboardShowsTheCarsAndRentalsAndAPushedRequestRefreshesTheRequestCard()
        {
            var me = Verified(api, "60123456789");
            var guest = Backend.Registered(api, "60199999999");
            var car = Complete(api, me, 9002, 1);
            var later = Backend.Booked(api, car, guest, 9101, 0);
            // The upcoming trip starts three days ahead at 09:00 and lasts four hours. The card
            // and the upcoming list are matched on its start in the dd MMM, hh:mmtt form.
            later.StartTime = DateTime.Today.AddDays(3).AddHours(9);
            later.EndTime = later.StartTime.AddHours(4);
            var ongoing = Backend.Booked(api, car, guest, 9102, 1);
            ongoing.RentalStatus = 1;
            // Started an hour ago, this booking is the one the ongoing section lists with its
            // drop-off action.
            ongoing.StartTime = DateTime.Today.AddHours(-1);
            Backend.Booked(api, car, guest, 9103, 3);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // The switch opens the owner layout. The sections are then cut out between the names
            // of neighbouring controls so each assertion reads only its own part.
            string host = phone.Do("tap SwitchCircle");
            Assert.Contains("OwnerLayout Grid", host);
            Assert.Contains("Perodua Myvi 9002 2021", Backend.Section(host, "OwnerCarsSL", "RentalRequestCard"));
            string card = Backend.Section(host, "RentalRequestCard", "ViewAllRentalsLabel");
            Assert.Contains("User 60199999999", card);
            Assert.Contains(later.StartTime.ToString("dd MMM, hh:mmtt"), card);
            Assert.Contains("Go drop off point", Backend.Section(host, "OnGoingSL", "UpComingSL"));
            Assert.Contains(later.StartTime.ToString("dd MMM, hh:mmtt"), Backend.Section(host, "UpComingSL", "CompletedSL"));
            Assert.Contains("Completed", Backend.Section(host, "CompletedSL", null));

            // Another renter pays for an earlier trip: the backend's push refreshes the card while it shows.
            var other = Backend.Registered(api, "60188888888");
            var sooner = Backend.Booked(api, car, other, 9104, 0);
            // The push carries the player id stored on the owner's record, so it is meant for this
            // signed-in phone. The one-second wait lets the app take it and reload the request
            // card.
            api.State.Pushes.Add(new Push { Id = 9900, PlayerId = api.State.Users[me.Username].OneSignalPlayerId, Type = "BookingSuccessfully" });
            string pushed = phone.Do("wait 1000");
            card = Backend.Section(pushed, "RentalRequestCard", "ViewAllRentalsLabel");
            // After the push, the card names the second renter and shows that booking's start
            // time.
            Assert.Contains("User 60188888888", card);
            Assert.Contains(sooner.StartTime.ToString("dd MMM, hh:mmtt"), card);
        }

        [Fact]
        public async Task ANewCarIsListedStepByStepAndEndsOnThePendingApprovalPage()
        {
            var me = Verified(api, "60123456789");
            me.Documents.Remove(7); // approved without the optional selfie: no profile picture
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle");

            Assert.Contains("== page OwnerCarDetails1Page", phone.Do("tap Add car"));
            // Frame #1 to #3 open the make, model and body pickers in turn, and the terms box is
            // ticked before Next; the gate test shows Next refused without it.
            phone.Do("tap Frame #1", "tap Proton", "tap Frame #2", "tap X50", "tap Frame #3", "tap SUV",
                "type Entry #1 = 2021", "type CarPlateNo = VBC1234", "type Entry #3 = 15000", "tap tosCB");
            Assert.Contains("== page OwnerCarDetails2Page", phone.Do("tap Next"));
            phone.Do("tap 5", "tap Auto", "tap RON95", "tap 4WD", "tap Bluetooth", "tap Dashcam", "type DescEditor = Family SUV, non-smoking");
            Assert.Contains("== page OwnerCarDetails3Page", phone.Do("tap Next"));
            // Dates are typed as dd/MM/yyyy; the assertions below read them back as 31 December
            // 2027 and 30 June 2027.
            phone.Do("type RoadTaxExpiryDateField = 31/12/2027", "tap InsuranceProviderButton", "tap Allianz Malaysia",
                "type CarInsuranceExpiryDateField = 30/06/2027", "type SumInsuredValueField = 85000");
            Assert.Contains("== page OwnerUploadDocument1Page", phone.Do("tap Next"));

            // The car is on the backend once the third details page is done, before any upload,
            // with review status 0.
            var car = api.State.Cars.Single(c => c.OwnerUsername == me.Username);
            Assert.Equal("Proton X50 2021", car.DisplayName);
            Assert.Equal("VBC1234", car.PlateNumber);
            Assert.Equal(15000, car.CurrentMileage);
            Assert.Equal("Family SUV, non-smoking", car.Description);
            // The codes follow the choices tapped: SUV gives body 1, 5 seats gives 2, Auto 2,
            // RON95 1 and 4WD 2.
            Assert.Equal((1, 2, 2, 1, 2), (car.BodyType, car.SeaterType, car.Transmission, car.PetroType, car.WheelDriveType));
            Assert.Equal(new[] { "Bluetooth", "Dashcam" }, car.Specs.OrderBy(x => x));
            Assert.Equal(new DateTime(2027, 12, 31), car.RoadTaxExpiredAt.Date);
            Assert.Equal(new DateTime(2027, 6, 30), car.InsuranceExpiredAt.Date);
            Assert.Equal(85000m, car.SumInsured);
            Assert.Equal(4, car.InsuranceProvider);
            Assert.Equal(0, car.ReviewStatus);

            // The documents: the grant by camera, the others from the gallery.
            phone.Do("tap UploadCarGrantButton", "grant", "tap Camera", "grant", "tap UploadRoadTaxButton", "tap Select photo", "tap UploadInsuranceNoteButton", "tap Select photo");
            // Each grant answers the permission prompt raised by the step before it. The three
            // picked documents are stored as types 1 to 3.
            Assert.Contains("== page OwnerUploadDocument2Page", phone.Do("tap Next"));
            Assert.Equal(new[] { 1, 2, 3 }, car.Documents.Select(d => d.Type).OrderBy(t => t));

            // A photo of each angle that the page asks for.
            phone.Do("tap coverPhoto", "tap Proceed", "tap Camera");
            // The cover was taken by camera on the line above, so its three gallery commands are
            // skipped and the other nine angles come from the gallery.
            phone.Do(TakeAngles().Skip(3).ToArray());
            string otp = phone.Do("tap Next");
            Assert.Contains("== page OwnerOTPPage", otp);
            // Ten photos, one per angle, with the cover stored as type 12.
            Assert.Equal(10, car.Photos.Count);
            Assert.Contains(12, car.Photos.Select(p => p.Type));

            string code = api.State.LastOtp(me.Username, "Car:" + car.Id);
            // The wrong code differs from the real one whatever the real one is, so the refusal
            // cannot pass by chance.
            string wrong = code == "1111" ? "2222" : "1111";
            string refused = phone.Do(EnterOtp(wrong));
            Assert.Contains("Invalid OTP", refused);
            Assert.False(car.IsOTPVerified);
            phone.Do("answer Ok");
            string pending = phone.Do(EnterOtp(code));
            Assert.Contains("== page OwnerPendingApprovalPage", pending);
            Assert.Contains("Label \"Pending approval\"", pending);
            Assert.True(car.IsOTPVerified);
            // The back office's stand-in approves a complete submission.
            Assert.Equal(1, car.ReviewStatus);

            // Back homepage returns to the dashboard, where the new car is among the owner's cars.
            string home = phone.Do("tap Back homepage");
            Assert.Contains("== page HomePage", home);
            Assert.Contains("Proton X50 2021", Backend.Section(home, "OwnerCarsSL", "RentalRequestCard"));
        }

        [Fact]
        public async Task MyCarsShowsEachStatusAndAnUnfinishedListingResumesAtItsPhotos()
        {
            var me = Verified(api, "60123456789");
            // Three cars, one per review status, so each label shows once. The third has no photos
            // and no OTP, which makes it the unfinished one.
            Complete(api, me, 9001, 1);
            var rejected = Complete(api, me, 9002, 2);
            var unfinished = Complete(api, me, 9003, 0);
            unfinished.Photos.Clear();
            unfinished.IsOTPVerified = false;
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle");

            string list = phone.Do("tap ViewAllCarsLabel");
            Assert.Contains("== page OwnerCarListPage", list);
            Assert.Contains("(3 items)", list);
            Assert.Contains("Label \"Approved\"", Item(list, "Perodua Myvi 9001 2021"));
            Assert.Contains("Label \"Rejected\"", Item(list, "Perodua Myvi 9002 2021"));
            Assert.Contains("Label \"Pending\"", Item(list, "Perodua Myvi 9003 2021"));

            // Its documents are in: it resumes at the photos, then the OTP.
            Assert.Contains("== page OwnerUploadDocument2Page", phone.Do("pick Perodua Myvi 9003 2021", "grant Photos"));
            // All 30 gallery commands fill every angle, then Next moves to the OTP page.
            Assert.Contains("== page OwnerOTPPage", phone.Do(TakeAngles().Append("tap Next").ToArray()));
            Assert.Equal(10, unfinished.Photos.Count);
            Assert.Contains("== page OwnerPendingApprovalPage", phone.Do(EnterOtp(api.State.LastOtp(me.Username, "Car:9003"))));
            Assert.True(unfinished.IsOTPVerified);
            Assert.Equal(1, unfinished.ReviewStatus);

            // Back where the flow started.
            list = phone.Do("tap Back homepage");
            // Back homepage returns to my cars because the flow began there, and the resumed car
            // now reads Approved.
            Assert.Contains("== page OwnerCarListPage", list);
            Assert.Contains("Label \"Approved\"", Item(list, "Perodua Myvi 9003 2021"));
            // The rejected car is not changed by the other car's submission.
            Assert.Equal(2, rejected.ReviewStatus);
        }

        [Fact]
        public async Task AddingACarNeedsAVerifiedIdentityTheTermsACarUnderTenYearsAPlainPlateAndEveryDocument()
        {
            // Registered alone leaves KYC unapproved, so Add car is refused and the alert's Ok
            // leads to the identity page.
            var unverified = Backend.Registered(api, "60111111111");
            // This phone is disposed at the end of the block, before the owner's phone starts.
            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(unverified);
                string gate = phone.Do("tap SwitchCircle", "tap Add car");
                Assert.Contains("Please complete kyc to proceed", gate);
                Assert.Contains("== page VerifyInfoPage", phone.Do("answer Ok"));
            }

            var me = Verified(api, "60123456789");
            await using var owner = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            owner.SignIn(me);
            // The year is eleven years back and the plate has a space, both to be refused. The
            // terms box is left unticked, so Next first asks for the terms.
            owner.Do("tap SwitchCircle", "tap Add car", "tap Frame #1", "tap Perodua", "tap Frame #2", "tap Axia", "tap Frame #3", "tap Hatchback",
                "type Entry #1 = " + (DateTime.Now.Year - 11), "type CarPlateNo = WXA 1234", "type Entry #3 = 8000");
            string terms = owner.Do("tap Next");
            Assert.Contains("Agree to tos", terms);
            owner.Do("tap Ok", "tap tosCB");
            // The message names the oldest accepted year, the current year minus 10, so a car made
            // 10 years ago passes and one made 11 years ago does not.
            Assert.Contains("Year of manufacture earlier than is not allowed " + (DateTime.Now.Year - 10), owner.Do("tap Next"));
            // With the year fixed, the space in the plate is the next error.
            Assert.Contains("Special character or symbol is not allowed", owner.Do("type Entry #1 = " + (DateTime.Now.Year - 10), "tap Next"));
            Assert.Contains("== page OwnerCarDetails2Page", owner.Do("type CarPlateNo = WXA1234", "tap Next"));
            owner.Do("tap 5", "tap Manual", "tap RON95", "tap 2WD", "tap Next", "type RoadTaxExpiryDateField = 31/12/2027", "tap InsuranceProviderButton", "tap Etiqa Malaysia",
                "type CarInsuranceExpiryDateField = 30/06/2027", "type SumInsuredValueField = 30000");
            Assert.Contains("== page OwnerUploadDocument1Page", owner.Do("tap Next"));
            var car = api.State.Cars.Single();
            // The display name joins make, model and the year typed.
            Assert.Equal("Perodua Axia " + (DateTime.Now.Year - 10), car.DisplayName);

            // Only two of the three documents are picked, so Next refuses. None of them is stored
            // and the car stays at review status 0.
            string missing = owner.Do("tap UploadCarGrantButton", "grant", "tap Select photo", "tap UploadRoadTaxButton", "tap Select photo", "tap Next");
            Assert.Contains("Please upload required photos", missing);
            Assert.Empty(car.Documents);
            Assert.Equal(0, car.ReviewStatus);
        }

        [Fact]
        public async Task EachListingOpensItsFirstMissingStepFromMyCarsAndFromTheDashboard()
        {
            // Four cars each miss a different step: 9002 lacks documents and photos, 9004 only the
            // OTP, 9005 its documents while rejected, and 9006 nothing.
            var me = Verified(api, "60123456789");
            var noDocuments = Complete(api, me, 9002, 0);
            noDocuments.Documents.Clear();
            noDocuments.Photos.Clear();
            Complete(api, me, 9004, 0).IsOTPVerified = false;
            Complete(api, me, 9005, 2).Documents.Clear();
            Complete(api, me, 9006, 0);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle");

            // A car waiting for review goes to my cars from the dashboard; a car without documents to its documents.
            Assert.Contains("== page OwnerCarListPage", phone.Do("tap Perodua Myvi 9006 2021"));
            // Back returns to the dashboard, where the car without documents opens its first
            // documents page.
            phone.Do("back");
            Assert.Contains("== page OwnerUploadDocument1Page", phone.Do("tap Perodua Myvi 9002 2021"));

            // Back to the dashboard, then my cars lists all four.
            Assert.Contains("(4 items)", phone.Do("back", "tap ViewAllCarsLabel"));
            Assert.Contains("== page OwnerUploadDocument1Page", phone.Do("pick Perodua Myvi 9002 2021"));
            // A car with everything but the OTP opens the OTP page.
            Assert.Contains("== page OwnerOTPPage", phone.Do("back", "pick Perodua Myvi 9004 2021"));
            // A rejected car opens its checklist, whatever it lacks.
            Assert.Contains("== page CarDetailsCheckListPage", phone.Do("back", "pick Perodua Myvi 9005 2021"));
            // One waiting for review has no step left.
            Assert.Contains("== page OwnerCarListPage", phone.Do("back", "pick Perodua Myvi 9006 2021"));
        }

        [Fact]
        public async Task ARejectedListingIsFixedFromItsChecklistAndGoesBackForReview()
        {
            var me = Verified(api, "60123456789");
            // The reject reason set in Rejected is expected as a label on the checklist.
            var car = Rejected(api, me);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle", "tap ViewAllCarsLabel");

            // Rejected changed the model name, so the car is picked by a name without its id.
            string checklist = phone.Do("pick Perodua Axia 2021");
            Assert.Contains("== page CarDetailsCheckListPage", checklist);
            Assert.Contains("Label \"Blurry grant\"", checklist);

            // Each entry opens its step with the car's own details.
            string details = phone.Do("tap CarDetailsButton");
            Assert.Contains("== page OwnerCarDetails1Page", details);
            // Each step is prefilled from the stored car: the model, plate and mileage set in
            // Rejected.
            Assert.Contains("Label \"Axia\"", details);
            Assert.Contains("CarPlateNo Entry \"WXA9005\"", details);
            Assert.Contains("Entry \"5000\"", details);
            string roadTax = phone.Do("back", "tap RoadTaxButton");
            Assert.Contains("== page OwnerCarDetails3Page", roadTax);
            // The road-tax date shows as dd/MM/yyyy, 31/03 of next year, and provider 4 shows by
            // name. The page must open without a crash message.
            Assert.Contains("RoadTaxExpiryDateField Entry \"31/03/" + (DateTime.Today.Year + 1) + "\"", roadTax);
            Assert.Contains("InsuranceProviderButton Button \"Allianz Malaysia\"", roadTax);
            Assert.DoesNotContain("crash", roadTax);

            string documents = phone.Do("back", "tap DocumentsButton");
            Assert.Contains("== page OwnerUploadDocument1Page", documents);
            // Only the grant is taken here; the other two documents are already on the car.
            phone.Do("tap UploadCarGrantButton", "grant", "tap Camera", "grant");
            Assert.Contains("== page OwnerUploadDocument2Page", phone.Do("tap Next"));
            Assert.Contains(1, car.Documents.Select(d => d.Type));

            // The photos stand: the car goes back for review, and the back office's stand-in approves the complete car.
            string list = phone.Do("tap Next");
            // The car keeps its photos, so Next on the photos page returns to my cars.
            Assert.Contains("== page OwnerCarListPage", list);
            // The status moves from 2 to 1, which the list shows as Approved.
            Assert.Equal(1, car.ReviewStatus);
            Assert.Contains("Label \"Approved\"", Item(list, "Perodua Axia 2021"));
        }

        [Fact]
        public async Task AnApprovedListingIsUnlistedRelistedPricedSetForDailyAndRushHourViewedAndRemoved()
        {
            var me = Verified(api, "60123456789");
            // The car is approved. The next line resets the model, plate and daily flag, so the
            // name loses its id and IsDaily starts false for the switch check below.
            var car = Complete(api, me, 9001, 1);
            (car.ModelId, car.ModelName, car.PlateNumber, car.IsDaily) = (1, "Myvi", "WXY9001", false);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle", "tap ViewAllCarsLabel");

            string listing = phone.Do("pick Perodua Myvi 2021");
            Assert.Contains("== page OwnerEditListingPage", listing);
            Assert.Contains("ListButton Button \"Unlist car\"", listing);
            // The listing shows RM 12.00 before any change; the pricing page shows the same price
            // without decimals.
            Assert.Contains("Label \"RM 12.00\"", listing);

            // Each list change asks for confirmation. RentStatus goes to 0 when unlisted and back
            // to 1 when listed again.
            Assert.Contains("Sure unlist", phone.Do("tap ListButton"));
            Assert.Contains("ListButton Button \"List car\"", phone.Do("tap Confirm"));
            Assert.Equal(0, car.RentStatus);
            Assert.Contains("ListButton Button \"Unlist car\"", phone.Do("tap ListButton", "tap Confirm"));
            Assert.Equal(1, car.RentStatus);

            // The price moves within the backend's range (RM5 to RM80).
            string pricing = phone.Do("tap PricingButton");
            // The price can move within RM5 to RM80.
            Assert.Contains("== page CarRentalPricePage", pricing);
            Assert.Contains("Label \"RM 12\"", pricing);
            // Moving the slider to 20 changes the page's total label to RM 240 before anything is
            // saved.
            Assert.Contains("Label \"RM 240\"", phone.Do("pick PriceSlider = 20"));
            Assert.Contains("Car rental price updated", phone.Do("tap Next"));
            // The price is stored after Next and the alert's Ok, and the listing then reads RM
            // 20.00.
            Assert.Contains("Label \"RM 20.00\"", phone.Do("tap Ok"));
            Assert.Equal(20m, car.RentalPrice);

            // One tap per switch turns each on. Both flags are on the car as soon as the screen
            // shows them.
            string switched = phone.Do("tap SwitchCircleDailyBooking", "tap SwitchCircleRushHour");
            Assert.Contains("SwitchLogoDailyBooking Label \"ON\"", switched);
            Assert.Contains("SwitchLogoRushHour Label \"ON\"", switched);
            Assert.True(car.IsDaily);
            Assert.True(car.IsRushHourBooking);

            string details = phone.Do("tap CarDetailsButton");
            Assert.Contains("== page OwnerCarDetails1Page", details);
            Assert.Contains("CarPlateNo Entry \"WXY9001\"", details);
            Assert.Contains("Label \"Myvi\"", details);

            // Opened again from my cars, it shows what was stored.
            string again = phone.Do("back", "back", "pick Perodua Myvi 2021");
            // Two backs return to my cars. Reopening reads the stored values, so the price and
            // both switches survive.
            Assert.Contains("Label \"RM 20.00\"", again);
            Assert.Contains("SwitchLogoDailyBooking Label \"ON\"", again);
            Assert.Contains("SwitchLogoRushHour Label \"ON\"", again);

            Assert.Contains("Remove car", phone.Do("tap RemoveCarButton"));
            // Removing sets IsRemoved and drops the car from my cars.
            string list = phone.Do("tap Confirm");
            Assert.Contains("== page OwnerCarListPage", list);
            Assert.DoesNotContain("Perodua Myvi 2021", list);
            Assert.True(car.IsRemoved);
        }

        [Fact]
        public async Task BackKeepsAListingListedAndACarWithABookingInProgressIsNotRemoved()
        {
            var me = Verified(api, "60123456789");
            var car = Complete(api, me, 9001, 1);
            // A booking with 1 as its last argument is what blocks the removal below.
            Backend.Booked(api, car, Backend.Registered(api, "60199999999"), 9101, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle", "tap ViewAllCarsLabel", "pick Perodua Myvi 9001 2021");

            // Back on the unlist confirmation cancels it: the button still reads Unlist car and no
            // UpdateCarRentStatus call is made.
            string kept = phone.Do("tap ListButton", "tap Back");
            Assert.Contains("ListButton Button \"Unlist car\"", kept);
            Assert.Equal(1, car.RentStatus);
            Assert.DoesNotContain("UpdateCarRentStatus", Calls);

            string refused = phone.Do("tap RemoveCarButton", "tap Confirm");
            // Confirming removal of a car with a booking in progress brings an alert and leaves
            // IsRemoved false.
            Assert.Contains("This car has bookings in progress", refused);
            Assert.False(car.IsRemoved);
        }

        [Fact]
        public async Task TheChecklistsRoadTaxStepRefusesAnExpiredDateAndSavesANewOneOnTheSameCar()
        {
            var me = Verified(api, "60123456789");
            var car = Rejected(api, me);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap SwitchCircle", "tap ViewAllCarsLabel", "pick Perodua Axia 2021", "tap RoadTaxButton");

            // Yesterday's date, in the same dd/MM/yyyy form, keeps the page open with an error and
            // leaves next year's date on the car.
            string refused = phone.Do("type RoadTaxExpiryDateField = " + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), "tap Next");
            Assert.Contains("== page OwnerCarDetails3Page", refused);
            Assert.Contains("Expired road tax", refused);
            Assert.Equal(DateTime.Today.Year + 1, car.RoadTaxExpiredAt.Year);

            // A date two years out is accepted, and the flow moves on to the documents page.
            Assert.Contains("== page OwnerUploadDocument1Page", phone.Do("type RoadTaxExpiryDateField = 15/08/" + (DateTime.Today.Year + 2), "tap Next"));
            Assert.Equal(new DateTime(DateTime.Today.Year + 2, 8, 15), car.RoadTaxExpiredAt.Date);
            // The edit updates the one car instead of adding another, and the other details from
            // Rejected are kept.
            Assert.Single(api.State.Cars);
            Assert.Equal(("Perodua Axia 2021", "WXA9005", 30000m, 2, 4), (car.DisplayName, car.PlateNumber, car.SumInsured, car.SeaterType, car.InsuranceProvider));
        }
    }
}
