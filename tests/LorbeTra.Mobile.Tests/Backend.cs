using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

// The app keeps its state in statics (Application.Current, the IoC container, the popup stack): one phone at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorbeTra.Mobile.Tests
{
    /// <summary>A test with a backend stand-in of its own, started before the test and stopped after it.</summary>
    public abstract class BackendTest : IAsyncLifetime
    {
        readonly StringWriter log = new StringWriter();
        protected ApiServer api;
        TcpListener dropping;

        public async Task InitializeAsync() => api = await ApiServer.StartAsync("http://127.0.0.1:0", TextWriter.Synchronized(log));

        public async Task DisposeAsync()
        {
            if (dropping == null)
                await api.StopAsync();
            else
                dropping.Stop();
        }

        /// <summary>From here on the network fails mid-request: the backend's address still takes each connection, and
        /// closes it unanswered.</summary>
        protected async Task NetworkFailsAsync()
        {
            await api.StopAsync();
            dropping = new TcpListener(IPAddress.Loopback, new Uri(api.Address).Port);
            dropping.Start();
            _ = Task.Run(async () =>
            {
                try
                {
                    while (true)
                        (await dropping.AcceptTcpClientAsync()).Dispose();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            });
        }

        /// <summary>The API calls made so far, as the backend logged them.</summary>
        protected string Calls => log.ToString();
    }

    /// <summary>What the app's other parties did earlier (registered, listed a car, booked one), put straight into
    /// the backend's stand-in as they would have left it.</summary>
    static class Backend
    {
        /// <summary>The screen's lines from the element named from up to the one named to (or the end).</summary>
        public static string Section(string screen, string from, string to)
        {
            int start = screen.IndexOf(from + " ");
            Assert.True(start >= 0, from + " is not on the screen:\n" + screen);
            int end = to == null ? -1 : screen.IndexOf(to + " ", start);
            return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
        }

        /// <summary>A new phone's storage; the same directory again is the same phone after a restart.</summary>
        public static string NewPhone() => Path.Combine(Path.GetTempPath(), "lorbetra-" + Guid.NewGuid().ToString("N"));

        /// <summary>The user's actions, one a line; answers the screen after the last.</summary>
        public static string Do(this DeviceHost phone, params string[] lines)
        {
            string text = null;
            foreach (var line in lines)
            {
                text = phone.Screen.Do(line);
            }
            return text;
        }

        public const string Password = "secret123";

        /// <summary>Signs the user in through the Login page of a phone at the onboarding page and returns the dashboard.</summary>
        public static string SignIn(this DeviceHost phone, User user)
        {
            string screen = phone.Do("location 3.1390 101.6869", "tap Login", "type PhoneNumberField = " + user.Username.Substring(2), "type PasswordField = " + Password, "tap Next");
            // The dashboard asks for the location a moment after it shows.
            for (int i = 0; i < 20 && !screen.StartsWith("== permission"); i++)
            {
                screen = phone.Do("wait 500");
            }
            return phone.Do("grant");
        }

        public static User Registered(ApiServer api, string phone)
        {
            var user = new User { Username = phone, Password = Password, IsPhoneVerified = true, FirstName = "User " + phone, JoinedDate = DateTime.UtcNow };
            api.State.Users[phone] = user;
            return user;
        }

        /// <summary>An approved, priced car of the owner, parked at the given place and open for rent.</summary>
        public static Car Listed(ApiServer api, User owner, int id, double latitude, double longitude)
        {
            api.State.Locations.Add(new Location { Id = id, Latitude = latitude, Longitude = longitude, Address = "Car park " + id, StateId = 14, StateName = "Kuala Lumpur", Username = owner.Username });
            var car = new Car
            {
                Id = id, OwnerUsername = owner.Username, BrandName = "Perodua", ModelName = "Myvi " + id, Year = 2021, PlateNumber = "WXY " + id,
                ReviewStatus = 1, RentStatus = 1, RentalPrice = 12, IsHourly = true, IsDaily = true, IsOTPVerified = true, LocationId = id,
                RoadTaxExpiredAt = DateTime.UtcNow.AddYears(1), InsuranceExpiredAt = DateTime.UtcNow.AddYears(1),
            };
            api.State.Cars.Add(car);
            return car;
        }

        /// <summary>A paid booking of the car, tomorrow, in the given request status (0 pending, 1 accepted, 3 completed).</summary>
        public static Rental Booked(ApiServer api, Car car, User renter, int id, int requestStatus)
        {
            var start = DateTime.Today.AddDays(requestStatus == 3 ? -3 : 1).AddHours(10);
            var rental = new Rental
            {
                Id = id, CarId = car.Id, RenterUsername = renter.Username, StartTime = start, EndTime = start.AddHours(5), BookingMadeTime = DateTime.UtcNow,
                PricePerHour = 12, RentalFee = 60, Subtotal = 60, GrandTotal = 60, IsPaid = true, RequestStatus = requestStatus,
            };
            api.State.Rentals.Add(rental);
            return rental;
        }
    }
}
