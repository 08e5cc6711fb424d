using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using OneSignalSDK.Xamarin;
using Push = OneSignalSDK.Xamarin.Core.Notification;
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
            var user = Backend.Registered(api, phone);
            user.IsPersonalDetailsSubmitted = true;
            user.IsVerified = true;
            user.LicenseExpiryDate = DateTime.UtcNow.AddYears(2);
            return user;
        }

        /// <summary>The owner's car with its documents and a photo, as the listing wizard leaves it.</summary>
        static Car Complete(ApiServer api, User owner, int id, int reviewStatus)
        {
            var car = Backend.Listed(api, owner, id, 3.1500, 101.6900);
            car.ReviewStatus = reviewStatus;
            api.State.Files["car" + id + ".png"] = new byte[] { 1 };
            for (int type = 1; type <= 3; type++)
                car.Documents.Add(new CarPhoto { Type = type, Url = api.Address + "files/car" + id + ".png" });
            car.Photos.Add(new CarPhoto { Type = 12, Url = api.Address + "files/car" + id + ".png" });
            return car;
        }

        [Fact]
        public async Task HostDashboardShowsTheCarsAndRentalsAndAPushedRequestRefreshesTheRequestCard()
        {
            var me = Verified(api, "60123456789");
            var guest = Backend.Registered(api, "60199999999");
            var car = Complete(api, me, 9002, 1);
            var later = Backend.Booked(api, car, guest, 9101, 0);
            later.StartTime = DateTime.Today.AddDays(3).AddHours(9);
            later.EndTime = later.StartTime.AddHours(4);
            var ongoing = Backend.Booked(api, car, guest, 9102, 1);
            ongoing.RentalStatus = 1;
            ongoing.StartTime = DateTime.Today.AddHours(-1);
            Backend.Booked(api, car, guest, 9103, 3);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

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
            phone.Loop.Invoke(() => OneSignal.Default.Receive(new Push { notificationId = "n1", additionalData = new Dictionary<string, object> { ["type"] = "BookingSuccessfully" } }));
            string pushed = phone.Do("show");
            card = Backend.Section(pushed, "RentalRequestCard", "ViewAllRentalsLabel");
            Assert.Contains("User 60188888888", card);
            Assert.Contains(sooner.StartTime.ToString("dd MMM, hh:mmtt"), card);
        }
    }
}
