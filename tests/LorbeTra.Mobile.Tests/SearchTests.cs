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
        /// hatchback and, 2 km away, a manual Toyota sedan open to rush bookings; a luxury Mercedes-Benz by KLIA
        /// (Selangor); a Honda in Penang.</summary>
        static User Seeded(ApiServer api)
        {
            var me = Backend.Registered(api, "60123456789");
            var owner = Backend.Registered(api, "60198887777");
            var myvi = Car(api, owner, 9001, 3.1400, 101.6870, 14, "Perodua Myvi", 2, 3);
            myvi.Specs.Add("Hybrid");
            myvi.ApprovedAt = DateTime.UtcNow.AddDays(-2);
            Car(api, owner, 9002, 3.1500, 101.7000, 14, "Toyota Vios", 1, 2).IsRushHourBooking = true;
            Car(api, owner, 9003, 2.7460, 101.7070, 12, "Mercedes-Benz C-Class", 2, 2).Specs.Add("Luxuries");
            Car(api, owner, 9004, 5.4141, 100.3288, 9, "Honda City", 2, 2);
            return me;
        }

        static Car Car(ApiServer api, User owner, int id, double latitude, double longitude, int stateId, string name, int transmission, int bodyType)
        {
            var car = Backend.Listed(api, owner, id, latitude, longitude);
            var location = api.State.Locations.Last();
            location.StateId = stateId;
            location.StateName = api.State.Seed.States.First(s => s.Id == stateId).Name;
            car.BrandName = name.Substring(0, name.IndexOf(' '));
            car.ModelName = name.Substring(name.IndexOf(' ') + 1);
            car.Transmission = transmission;
            car.BodyType = bodyType;
            car.ApprovedAt = DateTime.UtcNow.AddYears(-1);
            return car;
        }

        /// <summary>The cars the search results list, in their order.</summary>
        static string Cars(string screen)
        {
            return string.Join(" | ", Regex.Matches(Backend.Section(screen, "SavedCarsLV", null), "Label \"([^\"]+ 2021)\"").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public async Task SearchingAStateOrAPlaceListsOnlyTheCarsThereAndViewAllTheCarsNearThePhone()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string states = phone.Do("tap SearchButton");
            Assert.Contains("== page FilterPage", states);
            Assert.Matches("Label \"Kuala Lumpur\"\\s+- Label \"2 cars\"", states);
            Assert.Matches("Label \"Selangor\"\\s+- Label \"1 cars\"", states);
            Assert.Matches("Label \"Johor\"\\s+- Label \"0 cars\"", states);

            string penang = phone.Do("tap Pulau Pinang");
            Assert.Contains("== page SearchCarPage", penang);
            Assert.Contains("entryInput Entry \"Pulau Pinang\"", penang);
            Assert.Equal("Honda City 2021", Cars(penang));

            string place = phone.Do("back", "type entryInput = Car park 9001", "tap ic_search");
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(place));
            Assert.Contains("geocode/json?address=Car%20park%209001", Calls);

            string nowhere = phone.Do("back", "type entryInput = Nowhere at all", "tap ic_search");
            Assert.Equal("", Cars(nowhere));
            Assert.Contains("Label \"No car available\"", nowhere);

            string nearby = phone.Do("back", "back", "tap ViewAllNearbyCarLabel");
            Assert.Contains("entryInput Entry \"Car park 9001, Kuala Lumpur\"", nearby);
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(nearby));
        }

        [Fact]
        public async Task PartOfAStateNameSearchesTheStateAndTheResultsPageSearchesItsOwnTextAgain()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // An empty search stays on the list of states.
            Assert.Contains("== page FilterPage", phone.Do("tap SearchButton", "tap ic_search"));

            string penang = phone.Do("type entryInput = pinang", "tap ic_search");
            Assert.Contains("entryInput Entry \"pinang\"", penang);
            Assert.Equal("Honda City 2021", Cars(penang));
            Assert.Contains("GetCarByState?stateId=9 ", Calls);

            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(phone.Do("type entryInput = Selangor", "tap ic_search")));
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("type entryInput = Car park 9001", "tap ic_search")));
        }

        [Fact]
        public async Task ACategoryOrAirportTileListsOnlyTheCarsWithThatTagOrAtThatAirport()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string hybrid = phone.Do("tap Hybrid");
            Assert.Contains("entryInput Entry \"tag:Hybrid\"", hybrid);
            Assert.Equal("Perodua Myvi 2021", Cars(hybrid));
            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(phone.Do("back", "tap Luxuries")));

            string klia = phone.Do("back", "tap KLIA");
            Assert.Contains("entryInput Entry \"airport:KLIA\"", klia);
            Assert.Equal("Mercedes-Benz C-Class 2021", Cars(klia));
            Assert.Equal("Honda City 2021", Cars(phone.Do("back", "tap Penang Airport")));
        }

        [Fact]
        public async Task ATileWithoutCarsShowsTheEmptyStateAndATagOrAirportTypedInTheResultsSearchesByIt()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string seater = phone.Do("tap 6-seater");
            Assert.Equal("", Cars(seater));
            Assert.Contains("Label \"No car available\"", seater);
            string senai = phone.Do("back", "tap Senai Airport");
            Assert.Equal("", Cars(senai));
            Assert.Contains("Label \"No car available\"", senai);

            string hybrid = phone.Do("type entryInput = tag:Hybrid", "tap ic_search");
            Assert.Equal("Perodua Myvi 2021", Cars(hybrid));
            Assert.DoesNotContain("No car available", hybrid);
            Assert.Equal("Honda City 2021", Cars(phone.Do("type entryInput = airport:Penang Airport", "tap ic_search")));
        }

        [Fact]
        public async Task TheAdvancedFilterNarrowsTheResultsByTransmissionAndBrandAndClearingItRestoresThem()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("tap ViewAllNearbyCarLabel")));

            string filter = phone.Do("tap Filters");
            Assert.Contains("== page AdvanceFilterPage", filter);
            Assert.Contains("Label \"Hatchback\"", filter);
            Assert.Contains("Label \"Sedan\"", filter);
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Manual", "tap Show cars")));

            // Reopened, the filter shows the last choices; reset, with prices by the hour again, it lists every car.
            Assert.Contains("CheckBox [x] (disabled)\n- Button \"Manual\"", phone.Do("tap Filters"));
            Assert.Equal("Perodua Myvi 2021 | Toyota Vios 2021", Cars(phone.Do("tap Reset", "tap PerHourOnlySwitch", "tap Show cars")));

            string brands = phone.Do("tap Filters", "tap -");
            Assert.Contains("== popup ListPopupPage", brands);
            Assert.Contains("Label \"Perodua\"", brands);
            Assert.Contains("Label \"Toyota\"", brands);
            Assert.DoesNotContain("Honda", brands);
            Assert.Contains("Button \"Perodua\"", phone.Do("tap Perodua"));
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Show cars")));
        }

        [Fact]
        public async Task EachFilterStartsFromAllTheResultsByTypeNewOrRushAndAutoUnticksManual()
        {
            var me = Seeded(api);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap ViewAllNearbyCarLabel");

            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Filters", "tap Sedan", "tap Show cars")));
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Filters", "tap Reset", "tap PerHourOnlySwitch", "tap NewOnlySwitch", "tap Show cars")));
            Assert.Equal("Toyota Vios 2021", Cars(phone.Do("tap Filters", "tap NewOnlySwitch", "tap RushOnlySwitch", "tap Show cars")));

            string auto = phone.Do("tap Filters", "tap RushOnlySwitch", "tap Manual", "tap Auto");
            Assert.Contains("CheckBox [x] (disabled)\n- Button \"Auto\"\n- CheckBox [ ] (disabled)\n- Button \"Manual\"", auto);
            Assert.Equal("Perodua Myvi 2021", Cars(phone.Do("tap Show cars")));
        }
    }
}
