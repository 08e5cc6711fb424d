/*
 * Seeds one renter and four approved cars of one owner in different places, signs in on a new
 * phone, and checks the lists of cars that search, filters, map, details and saved cars show.
 * Results are compared as strings built by Cars, which keeps the car titles in screen order, so
 * both order and membership matter. Some tests also check the HTTP calls recorded in Calls, or
 * change server state such as a setting between steps to see the app read it again. The expected
 * lists all rest on the four cars from Seeded.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The renter finding cars: by state or place, by category and airport tiles, the advanced filter, the
    /// map, a car's details and the saved cars.</summary>
    public class SearchTests : BackendTest
    {
        /// <summary>A renter and an owner's approved cars: in Kuala Lumpur by the phone a new automatic hybrid Perodua
        /// hatchback (RM 12 an hour) and, 2 km away, a manual Toyota sedan open to rush bookings (RM 15); a luxury
        /// Mercedes-Benz by KLIA, in Selangor (RM 40); a Honda in Penang.</summary>
        static User Seeded(ApiServer api)
        {
            // The renter signs in and the owner lists every car. The owner's names are set so the
            // details page can show the first name with the last name's initial.
            var me = Backend.Registered(api, "60123456789");
            var owner = Backend.Registered(api, "60198887777");
            owner.FirstName = "Aiman";
            owner.LastName = "Lee";
            var myvi = Parked(api, owner, 9001, 3.1400, 101.6870, 14, "Perodua Myvi", 2, 3);
            myvi.Specs.Add("Hybrid");
            // Parked sets every approval a year back, so this later overwrite makes the hatchback
            // the only car the new-only filter keeps.
            myvi.ApprovedAt = DateTime.UtcNow.AddDays(-2);
            var vios = Parked(api, owner, 9002, 3.1500, 101.7000, 14, "Toyota Vios", 1, 2);
            // Only the sedan is open to rush bookings, so the rush-only filter leaves just it.
            vios.IsRushHourBooking = true;
            // Map pins show the price per hour as RM{price}/h, so 15 becomes "RM15/h". The
            // hatchback keeps the price Backend.Listed gives it, which the map test expects as
            // RM12/h.
            vios.RentalPrice = 15;
            var benz = Parked(api, owner, 9003, 2.7460, 101.7070, 12, "Mercedes-Benz C-Class", 2, 2);
            benz.Specs.Add("Luxuries");
            benz.RentalPrice = 40;
            // State id 9 is the state the "pinang" search later requests by id.
            Parked(api, owner, 9004, 5.4141, 100.3288, 9, "Honda City", 2, 2);
            return me;
        }

        /// <summary>A listed car of the owner, parked in the given state, with its cover, front and interior pictures.</summary>
        static Car Parked(ApiServer api, User owner, int id, double latitude, double longitude, int stateId, string name, int transmission, int bodyType)
        {
            // The location is taken as the last one in the list, so Backend.Listed must append
            // exactly one location and nothing may be added between the two calls.
            var car = Backend.Listed(api, owner, id, latitude, longitude);
            var location = api.State.Locations.Last();
            location.StateId = stateId;
            // The state name comes from the seed so it matches the labels the app shows. First
            // throws if the id is not seeded.
            location.StateName = api.State.Seed.States.First(s => s.Id == stateId).Name;
            // The name splits at its first space, so "Brand Model Name" gives brand "Brand" and
            // model "Model Name". A name without a space makes IndexOf return -1 and Substring
            // throw.
            car.BrandName = name.Substring(0, name.IndexOf(' '));
            car.ModelName = name.Substring(name.IndexOf(' ') + 1);
            // Transmission and body type are codes used as given. In the filter tests, Manual
            // keeps the car with transmission 1, Auto keeps those with 2, and Sedan keeps body
            // type 2.
            car.Transmission = transmission;
            car.BodyType = bodyType;
            car.ApprovedAt = DateTime.UtcNow.AddYears(-1);
            // Photo types 12, 1 and 5 each get a file named id-type.jpg, for example 9002-12.jpg.
            // The details carousel counts these three, and the picture test opens the type 12
            // file.
            foreach (int type in new[] { 12, 1, 5 })
            {
                api.State.Files[id + "-" + type + ".jpg"] = new byte[] { 1, 2, 3 };
                car.Photos.Add(new CarPhoto { Type = type, Url = api.Address + "files/" + id + "-" + type + ".jpg" });
            }
            return car;
        }

        /// <summary>A new phone at the dashboard, signed in by the user, who lets the app use the location. The first
        /// start of a run can take a while to ask for the location.</summary>
        static async Task<DeviceHost> SignedInAsync(ApiServer api, User user)
        {
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            Assert.Contains("== page HomePage", phone.SignIn(user));
            return phone;
        }

        /// <summary>The cars the search results list, in their order.</summary>
        static string Cars(string screen)
        {
            // Within the SavedCarsLV section, each label ending in " 2021" is a car title. The
            // titles are joined with " | " in screen order, and a list with no cars gives "".
            return string.Join(" | ", Regex.Matches(Backend.Section(screen, "SavedCarsLV", null), "Label \"([^\"]+ 2021)\"").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public async Task SearchingAStateOrAPlaceListsOnlyTheCarsThereAndViewAllTheCarsNearThePhone()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string states = phone.Do("tap SearchButton");
            Assert.Contains("== page FilterPage", states);
            // The state counts follow Seeded: two cars in state 14, one in state 12, one in state
            // 9. Johor, with none, shows "0 cars".
            Assert.Matches("Label \"Kuala Lumpur\"\\s+- Label \"2 cars\"", states);
            Assert.Matches("Label \"Selangor\"\\s+- Label \"1 cars\"", states);
            Assert.Matches("Label \"Johor\"\\s+- Label \"0 cars\"", states);

            string penang = phone.Do("tap Pulau Pinang");
            Assert.Contains("== page SearchCarPage", penang);
            Assert.Contains("entryInput Entry \"Pulau Pinang\"", penang);
            Assert.Equal("Honda City 2021", Cars(penang));

            // A free-text place is geocoded, and the encoded address appears in Calls. The results
            // are the cars near the point found, here both cars by the first car park.
            string place = phone.Do("back", "type entryInput = Car park 9001", "tap ic_search");
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(place));
            Assert.Contains("geocode/json?address=Car%20park%209001", Calls);

            // A place that cannot be found lists no cars and shows the empty-state label.
            string nowhere = phone.Do("back", "type entryInput = Nowhere at all", "tap ic_search");
            Assert.Equal("", Cars(nowhere));
            Assert.Contains("Label \"No car available\"", nowhere);

            // Two backs return to the dashboard. View all nearby fills the entry with the nearby
            // address and lists the same two cars.
            string nearby = phone.Do("back", "back", "tap ViewAllNearbyCarLabel");
            Assert.Contains("entryInput Entry \"Car park 9001, Kuala Lumpur\"", nearby);
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(nearby));
        }

        [Fact]
        public async Task PartOfAStateNameSearchesTheStateAndTheResultsPageSearchesItsOwnTextAgain()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            // An empty search stays on the list of states.
            Assert.Contains("== page FilterPage", phone.Do("tap SearchButton", "tap ic_search"));

            // A lowercase part of a state name searches that state, and the request by stateId=9
            // shows the search went by state and not by place.
            string penang = phone.Do("type entryInput = pinang", "tap ic_search");
            Assert.Contains("entryInput Entry \"pinang\"", penang);
            Assert.Equal("Honda City 2021", Cars(penang));
            // The space after 9 keeps a longer id such as 90 from matching.
            Assert.Contains("GetCarByState?stateId=9 ", Calls);

            // The results page's own entry searches again: a full state name finds the car in that
            // state, and place text finds the geocoded nearby cars.
            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(phone.Do("type entryInput = Selangor", "tap ic_search")));
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("type entryInput = Car park 9001", "tap ic_search")));

            // An empty text names no state.
            int before = Calls.Length;
            phone.Do("type entryInput = ", "tap ic_search");
            // Only calls made after the count taken just before the empty search are checked, so
            // earlier state searches do not count.
            Assert.DoesNotContain("GetCarByState", Calls.Substring(before));
        }

        [Fact]
        public async Task ACategoryOrAirportTileListsOnlyTheCarsWithThatTagOrAtThatAirport()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string hybrid = phone.Do("tap Hybrid");
            // Category tiles fill the entry with tag:Name, and airport tiles fill it with
            // airport:Name.
            Assert.Contains("entryInput Entry \"tag:Hybrid\"", hybrid);
            Assert.Equal("Perodua Myvi 2021", Cars(hybrid));
            // Each tile is tapped from the dashboard after back, so the previous results cannot
            // carry over into the next list.
            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(phone.Do("back", "tap Luxuries")));

            string klia = phone.Do("back", "tap KLIA");
            Assert.Contains("entryInput Entry \"airport:KLIA\"", klia);
            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(klia));
            // Each airport tile lists the car parked nearest to it, here the one in Penang.
            Assert.Equal("Honda City 2021", Cars(phone.Do("back", "tap Penang Airport")));
        }

        [Fact]
        public async Task ATileWithoutCarsShowsTheEmptyStateAndATagOrAirportTypedInTheResultsSearchesByIt()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string seater = phone.Do("tap 6-seater");
            // No seeded car matches this tile or the next one, so both show only the empty-state
            // label.
            Assert.Equal("", Cars(seater));
            Assert.Contains("Label \"No car available\"", seater);
            string senai = phone.Do("back", "tap Senai Airport");
            Assert.Equal("", Cars(senai));
            Assert.Contains("Label \"No car available\"", senai);

            // Typed prefixed text searches the same way the tiles do, and results with cars drop
            // the empty-state label.
            string hybrid = phone.Do("type entryInput = tag:Hybrid", "tap ic_search");
            Assert.Equal("Perodua Myvi 2021", Cars(hybrid));
            Assert.DoesNotContain("No car available", hybrid);
            Assert.Equal("Honda City 2021", Cars(phone.Do("type entryInput = airport:Penang Airport", "tap ic_search")));
        }

        [Fact]
        public async Task TheAdvancedFilterNarrowsTheResultsByTransmissionAndBrandAndClearingItRestoresThem()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);
            // The nearby list is the starting set that every filter narrows.
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("tap ViewAllNearbyCarLabel")));

            string filter = phone.Do("tap Filters");
            Assert.Contains("== page AdvanceFilterPage", filter);
            Assert.Contains("Label \"Hatchback\"", filter);
            Assert.Contains("Label \"Sedan\"", filter);
            // Manual keeps only the car with transmission 1.
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Manual", "tap Show cars")));

            // Reopened, the filter shows the last choices; reset, with prices by the hour again, it lists every car.
            Assert.Contains("CheckBox [x] (disabled)\n- Button \"Manual\"", phone.Do("tap Filters"));
            // The per-hour switch is tapped after Reset so the search goes by the hour again, as
            // the unfiltered list did. Both nearby cars come back.
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("tap Reset", "tap PerHourOnlySwitch", "tap Show cars")));

            // The "-" button opens the brand picker. Its list holds only brands of the cars in the
            // current results, so the Penang car's brand is absent.
            string brands = phone.Do("tap Filters", "tap -");
            Assert.Contains("== popup ListPopupPage", brands);
            Assert.Contains("Label \"Perodua\"", brands);
            Assert.Contains("Label \"Toyota\"", brands);
            Assert.DoesNotContain("Honda", brands);
            // After a pick, the button shows the chosen brand in place of "-".
            Assert.Contains("Button \"Perodua\"", phone.Do("tap Perodua"));
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Show cars")));
        }

        [Fact]
        public async Task EachFilterStartsFromAllTheResultsByTypeNewOrRushAndAutoUnticksManual()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);
            phone.Do("tap ViewAllNearbyCarLabel");

            // Each Show cars filters the full nearby list, not the last result, so a later step
            // can list a car that an earlier step filtered out.
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Filters", "tap Sedan", "tap Show cars")));
            // Left without Show cars, a reset changes nothing.
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Filters", "tap Reset", "back", "tap Filters", "tap Show cars")));
            // New-only keeps the hatchback alone, since only it was approved two days ago.
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Filters", "tap Reset", "tap PerHourOnlySwitch", "tap NewOnlySwitch", "tap Show cars")));
            // The first tap turns new-only off and the second turns rush-only on, which leaves
            // only the rush-bookable sedan.
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Filters", "tap NewOnlySwitch", "tap RushOnlySwitch", "tap Show cars")));

            string auto = phone.Do("tap Filters", "tap RushOnlySwitch", "tap Manual", "tap Auto");
            // Tapping Auto while Manual is ticked unticks Manual, so the two boxes are never
            // ticked together.
            Assert.Contains("CheckBox [x] (disabled)\n- Button \"Auto\"\n- CheckBox [ ] (disabled)\n- Button \"Manual\"", auto);
            // With Auto alone, the transmission-2 hatchback is the only nearby car left.
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Show cars")));
            // Reopened, the filter keeps an instant-only choice too.
            Assert.Contains("InstantOnlySwitch Switch on", phone.Do("tap Filters", "tap InstantOnlySwitch", "tap Show cars", "tap Filters"));
        }

        [Fact]
        public async Task TheMapShowsThePricesOfTheCarsNearItsCentreWhereverItMovesAndAPinOpensTheCar()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string map = phone.Do("tap MapButton");
            Assert.Contains("== page CarsMapPage", map);
            // Each pin shows its price and the car park address. Car 9003 is too far from the
            // first centre to be pinned.
            Assert.Contains("pin \"RM12/h\" Car park 9001, Kuala Lumpur [tap]", map);
            Assert.Contains("pin \"RM15/h\" Car park 9002, Kuala Lumpur [tap]", map);
            Assert.DoesNotContain("Car park 9003", map);

            // The map reloads its cars once it has stood still for 3 s.
            string klia = phone.Do("wait 2000", "wait 2000", "pick carMap = 2.7456 101.7072");
            Assert.Contains("pin \"RM40/h\" Car park 9003, Selangor [tap]", klia);
            Assert.DoesNotContain("Car park 9001", klia);

            // Entering a place on the map geocodes it and recentres there, which brings back the
            // two pins near the first car park.
            string searched = phone.Do("wait 2000", "wait 2000", "enter entryInput = Car park 9001");
            Assert.Contains("pin \"RM12/h\" Car park 9001, Kuala Lumpur [tap]", searched);
            Assert.Contains("pin \"RM15/h\" Car park 9002, Kuala Lumpur [tap]", searched);
            Assert.DoesNotContain("Car park 9003", searched);

            // A pin is tapped by its address text and opens the car popup.
            string popup = phone.Do("tap Car park 9002");
            Assert.Contains("== popup CarDetailsPopupPage", popup);
            Assert.Contains("Label \"Toyota Vios 2021\"", popup);
            Assert.Contains("Label \"RM 15\"", popup);
            // The pattern accepts "RM 162" with or without trailing zeros after a decimal point.
            Assert.Matches("Label \"RM 162(\\.0*)?\"", popup);
            string details = phone.Do("tap Book it");
            Assert.Contains("== page CarDetailsPage", details);
            Assert.Contains("Label \"Toyota Vios 2021\"", details);
        }

        [Fact]
        public async Task WithLocationDeniedTheMapStaysClosedUntilAllowedInSettingsAndAnUnknownAddressAsksForMore()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            // Here the test logs in step by step instead of using SignIn, so the location prompt
            // that follows the wait can be denied.
            Assert.Contains("== page HomePage", phone.Do("tap Login", "type PhoneNumberField = 123456789", "type PasswordField = " + Backend.Password, "tap Next", "wait", "deny"));

            string asked = phone.Do("tap MapButton");
            Assert.Contains("== alert \"Alert\"", asked);
            Assert.Contains("Go to settings", asked);
            // Go to settings only opens the app settings, and the app stays on the dashboard.
            string settings = phone.Do("answer Go to settings");
            Assert.Contains("== page HomePage", settings);
            Assert.Contains("* opened: app settings", settings);

            // With the permission granted and the location set next to car 9001, the map can open
            // with that car's pin.
            string map = phone.Do("grant LocationWhenInUse", "location 3.1390 101.6869", "tap MapButton");
            Assert.Contains("== page CarsMapPage", map);
            Assert.Contains("pin \"RM12/h\" Car park 9001, Kuala Lumpur [tap]", map);
            string unknown = phone.Do("enter entryInput = Nowhere at all");
            // An address that cannot be found brings a prompt for more details, and after Ok the
            // map keeps its earlier pins.
            Assert.Contains("Please key in more details", unknown);
            Assert.Contains("pin \"RM12/h\" Car park 9001, Kuala Lumpur [tap]", phone.Do("tap Ok"));
        }

        [Fact]
        public async Task ACarsDetailsShowItsDataPriceAndOwnerThenAllItsPicturesReviewsAndFeatures()
        {
            var me = Seeded(api);
            var vios = api.State.Cars.First(c => c.Id == 9002);
            vios.Description = "A clean sedan.";
            vios.Specs.AddRange(new[] { "Bluetooth", "Child Seat" });
            var reviews = new[] { "Great car", "Good", "Fine" };
            // Three renters rate 5, 4 and 3, posted three, two and one days ago. The details show
            // the average (5+4+3)/3 = 4.0 and the two newest texts, but not the oldest.
            for (int i = 0; i < reviews.Length; i++)
            {
                // Appending i gives the usernames 60111111110 to 60111111112.
                var renter = Backend.Registered(api, "6011111111" + i);
                api.State.Reviews.Add(new Review { CarId = 9002, Username = renter.Username, Rating = 5 - i, Text = reviews[i], CreatedAt = DateTime.UtcNow.AddDays(i - 3) });
            }
            await using var phone = await SignedInAsync(api, me);

            string details = phone.Do("tap ViewAllNearbyCarLabel", "pick SavedCarsLV = Toyota Vios 2021");
            Assert.Contains("== page CarDetailsPage", details);
            Assert.Contains("AdsCV CarouselView (3 items)", details);
            Assert.Contains("Label \"RM 15\"", details);
            Assert.Contains("Label \"Toyota Vios 2021\"", details);
            Assert.Contains("Label \"4.0\"", details);
            Assert.Contains("Label \"Car park 9002, Kuala Lumpur\"", details);
            // The owner shows as the first name followed by the initial of the last name.
            Assert.Contains("Label \"Aiman L.\"", details);
            Assert.Contains("DescLabel Label \"A clean sedan.\"", details);
            Assert.Contains("Label \"Bluetooth\"", details);
            Assert.Contains("Label \"Child Seat\"", details);
            Assert.Contains("Label \"Fine\"", details);
            Assert.Contains("Label \"Good\"", details);
            Assert.DoesNotContain("Great car", details);

            string pictures = phone.Do("tap View all");
            Assert.Contains("== page MorePicturesPage", pictures);
            Assert.Contains("ImageCV CollectionView", pictures);
            // All three files of car 9002 that Parked added appear in the picture grid.
            Assert.Equal(3, Regex.Matches(pictures, "files/9002-").Count);
            // #2 picks the second grid item, which must open the type 12 file.
            string zoomed = phone.Do("pick ImageCV = #2");
            Assert.Contains("== page ImagePopupPage", zoomed);
            Assert.Contains("popImage CachedImage image " + api.Address + "files/9002-12.jpg", zoomed);

            // Two backs leave the viewer and the grid. The reviews page lists all three reviews,
            // including the oldest one the details page leaves out.
            string all = phone.Do("back", "back", "tap See all reviews");
            Assert.Contains("== page MoreReviewPage", all);
            Assert.Contains("VoucherLV CollectionView (3 items)", all);
            Assert.Contains("Label \"Great car\"", all);
            string features = phone.Do("back", "tap View all features");
            Assert.Contains("== page MoreFeaturesPage", features);
            // The features page's list holds the two added specs.
            Assert.Contains("VoucherLV CollectionView (2 items)", features);
            Assert.Contains("Label \"Bluetooth\"", features);
            Assert.Contains("Label \"Child Seat\"", features);
        }

        [Fact]
        public async Task TheCarsInformationShowsOnRequestAndRushTellsTheHoursOfTheSetting()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string details = phone.Do("tap ViewAllNearbyCarLabel", "pick SavedCarsLV = Toyota Vios 2021");
            // The information section starts closed, so the transmission text appears only after
            // Car information is tapped, and a second tap hides it again.
            Assert.DoesNotContain("Manual", details);
            Assert.Contains("Label \"Manual\"", phone.Do("tap Car information"));
            Assert.DoesNotContain("Manual", phone.Do("tap Car information"));

            string rush = phone.Do("tap Rush hour");
            // The rush text reads the RushBookingTime setting, which is 3 as seeded.
            Assert.Contains("within 3 hours before session start", rush);
            api.State.Seed.Settings.First(x => x.Key == "RushBookingTime").Value = "5";
            // After the setting changes to 5, the alert is closed and the details are opened
            // again, so the page reads the new value.
            Assert.Contains("within 5 hours before session start", phone.Do("answer Ok", "back", "pick SavedCarsLV = Toyota Vios 2021", "tap Rush hour"));
        }

        [Fact]
        public async Task CarsSavedFromTheDashboardTheResultsAndTheDetailsAreExactlyTheSavedCarsOfTheProfile()
        {
            var me = Seeded(api);
            await using var phone = await SignedInAsync(api, me);

            string home = phone.Do("tap ic_round_bookmark");
            // The dashboard's bookmark saves its first card, car 9001. FavouriteCarIds on the
            // server user keeps the saved order.
            Assert.Equal(new[] { 9001 }, me.FavouriteCarIds);
            Assert.Matches("ic_round_bookmarked\\s+- Label \"Perodua Myvi 2021\"", home);

            string results = phone.Do("tap ViewAllNearbyCarLabel");
            Assert.Matches("ic_bookmarked \\[tap\\]\\s+- Label \"Perodua Myvi 2021\"", results);
            Assert.Matches("ic_bookmark \\[tap\\]\\s+- Label \"Toyota Vios 2021\"", results);
            // Only the unsaved sedan shows ic_bookmark at this point, so this tap saves 9002, and
            // the next tap on ic_bookmarked unsaves 9001.
            phone.Do("tap ic_bookmark");
            Assert.Equal(new[] { 9001, 9002 }, me.FavouriteCarIds);
            string unsaved = phone.Do("tap ic_bookmarked");
            Assert.Equal(new[] { 9002 }, me.FavouriteCarIds);
            Assert.Matches("ic_bookmark \\[tap\\]\\s+- Label \"Perodua Myvi 2021\"", unsaved);

            string details = phone.Do("back", "tap KLIA", "pick SavedCarsLV = Mercedes-Benz C-Class 2021");
            // On the details page ☆ marks an unsaved car and ★ a saved one, and tapping switches
            // between them.
            Assert.Contains("Label \"☆\"", details);
            Assert.Contains("Label \"★\"", phone.Do("tap ☆"));
            Assert.Equal(new[] { 9002, 9003 }, me.FavouriteCarIds);

            string saved = phone.Do("back", "back", "tap ProfileLabel", "tap Saved cars");
            Assert.Contains("== page SavedCarsPage", saved);
            // The saved page lists the cars in saved order, 9002 and then 9003.
            Assert.Equal("Toyota Vios 2021 | Mercedes-Benz C-Class 2021", Cars(saved));
            string opened = phone.Do("pick SavedCarsLV = Toyota Vios 2021");
            Assert.Contains("== page CarDetailsPage", opened);
            Assert.Contains("Label \"Toyota Vios 2021\"", opened);
            Assert.Contains("Label \"★\"", opened);

            // Remove #2 removes the second listed car, 9003.
            string removed = phone.Do("back", "tap Remove #2");
            Assert.Equal("Toyota Vios 2021", Cars(removed));
            Assert.Equal(new[] { 9002 }, me.FavouriteCarIds);
        }

        [Fact]
        public async Task ACarSavedBeforeShowsSavedInTheResultsAndUnsavedOnItsDetailsLeavesNoSavedCars()
        {
            var me = Seeded(api);
            // Saving 9002 on the server before sign-in checks that the app reads existing
            // favourites.
            me.FavouriteCarIds.Add(9002);
            await using var phone = await SignedInAsync(api, me);

            string results = phone.Do("tap ViewAllNearbyCarLabel");
            Assert.Matches("ic_bookmark \\[tap\\]\\s+- Label \"Perodua Myvi 2021\"", results);
            Assert.Matches("ic_bookmarked \\[tap\\]\\s+- Label \"Toyota Vios 2021\"", results);

            string details = phone.Do("pick SavedCarsLV = Toyota Vios 2021");
            Assert.Contains("Label \"★\"", details);
            Assert.Contains("Label \"☆\"", phone.Do("tap ★"));
            // Unsaving the only favourite leaves the list empty, so the saved page shows its empty
            // text.
            Assert.Empty(me.FavouriteCarIds);

            string saved = phone.Do("back", "back", "tap ProfileLabel", "tap Saved cars");
            Assert.Equal("", Cars(saved));
            Assert.Contains("No saved cars", saved);
        }

        [Fact]
        public async Task AGuestFindsTheCarsOfAStateAndSavingOneSendsThemToTheOnboardingPage()
        {
            Seeded(api);
            // The phone starts as iOS, and the location is set before continuing as a guest.
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone(), Xamarin.Forms.Device.iOS);
            Assert.Contains("== page HomePage", phone.Do("location 3.1390 101.6869", "tap Continue without login", "wait", "grant"));

            string penang = phone.Do("tap SearchButton", "tap Pulau Pinang");
            Assert.Equal("Honda City 2021", Cars(penang));
            // A guest has no account, so the bookmark sends them to onboarding instead of saving.
            Assert.Contains("== page OnBoardingPage", phone.Do("tap ic_bookmark"));
            // No user on the server gains a saved car from the guest's tap.
            Assert.All(api.State.Users.Values, u => Assert.Empty(u.FavouriteCarIds));
        }
    }
}
