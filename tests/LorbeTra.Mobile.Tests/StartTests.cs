/*
 * Tests the app's start screen against the shared backend in two cases: signed out on Android and
 * iOS, and signed in on a reused phone. Each test first sets up accounts, cars and bookings
 * through Backend on api. It then starts a device with DeviceHost and reads or drives the screen
 * as text. Do runs its commands in order and returns the render that follows them. Assertions
 * check for marker strings in that text.
 */
using System.Threading.Tasks;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The program's start: signed out to the onboarding page, signed in straight to the dashboard.</summary>
    public class StartTests : BackendTest
    {
        [Fact]
        public async Task SignedOutStartOffersLoginAndSignUpAndOnIosAGuestReachesTheRenterDashboard()
        {
            var owner = Backend.Registered(api, "60198887777");
            Backend.Listed(api, owner, 9001, 3.1400, 101.6870);

            // The using block disposes the Android device before the iOS device starts, so the two
            // devices never run at the same time.
            await using (var android = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                string onboarding = android.Screen.Render();
                Assert.Contains("== page OnBoardingPage", onboarding);
                Assert.Contains("Button \"Login\" [tap]", onboarding);
                Assert.Contains("Button \"Sign up\" [tap]", onboarding);
                // The guest entry is the iOS app's only.
                Assert.DoesNotContain("Continue without login", onboarding);
            }

            await using var iphone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone(), "iOS");
            // The location is about 0.001 degrees from car 9001 at 3.1400, 101.6870, roughly a
            // tenth of a kilometre. So the missing car below comes from the guest state, not from
            // distance.
            string home = iphone.Do("location 3.1390 101.6869", "tap Continue without login", "grant");
            Assert.Contains("== page HomePage", home);
            Assert.Contains("RenterLayout Grid", home);
            Assert.DoesNotContain("OwnerLayout Grid", home);
            Assert.Contains("RM10 off your first trip", home);
            Assert.Contains("KLIA", home);
            // Nearby cars are for signed-in renters.
            Assert.DoesNotContain("Perodua Myvi 9001 2021", home);

            // Host mode needs an account.
            string alert = iphone.Do("tap SwitchCircle");
            Assert.Contains("Please login to continue", alert);
            Assert.Contains("RenterLayout Grid", iphone.Do("answer Ok"));
        }

        [Fact]
        public async Task SignedInStartOpensTheDashboardAndSwitchesToTheOwnerLayout()
        {
            var me = Backend.Registered(api, "60123456789");
            var other = Backend.Registered(api, "60199999999");
            var theirs = Backend.Listed(api, other, 9001, 3.1400, 101.6870);
            var mine = Backend.Listed(api, me, 9002, 3.1500, 101.6900);
            Backend.Booked(api, theirs, me, 9101, 1);
            Backend.Booked(api, mine, other, 9102, 0);
            Backend.Booked(api, mine, other, 9103, 3);
            string phone = Backend.NewPhone();

            // Only the phone string is shared between the two starts. The second start opens on
            // HomePage with no sign-in step, which shows that the sign-in on the first device
            // carried over.
            await using (var first = await DeviceHost.StartAsync(api.Address, phone))
            {
                first.SignIn(me);
            }

            await using var again = await DeviceHost.StartAsync(api.Address, phone);
            string home = again.Screen.Render();
            Assert.Contains("== page HomePage", home);
            Assert.Contains("CurrentBookingCard PancakeView", home);
            Assert.Contains("TripCountLabel Label \"1\"", home);
            Assert.Contains("RM10 off your first trip", home);
            // Section limits each check to the text between two markers, so a match in another
            // part of the page cannot satisfy the assertion.
            Assert.Contains("1 km away", Backend.Section(home, "NearbyCarsSL", "AirportsSL"));
            Assert.Contains("Perodua Myvi 9001 2021", Backend.Section(home, "NearbyCarsSL", "AirportsSL"));
            // One's own car is not offered to oneself.
            Assert.DoesNotContain("Perodua Myvi 9002 2021", home);
            Assert.Contains("KLIA", home);

            // The owner view shows this user's own car 9002 and the bookings made on it, in place
            // of the renter cards.
            string owner = again.Do("tap SwitchCircle");
            Assert.Contains("OwnerLayout Grid", owner);
            Assert.DoesNotContain("RenterLayout Grid", owner);
            Assert.Contains("Perodua Myvi 9002 2021", Backend.Section(owner, "OwnerCarsSL", "RentalRequestCard"));
            Assert.Contains("10:00AM", Backend.Section(owner, "RentalRequestCard", "ViewAllRentalsLabel"));
            Assert.Contains("Pending", Backend.Section(owner, "UpComingSL", "CompletedSL"));
            Assert.Contains("Completed", Backend.Section(owner, "CompletedSL", null));
        }
    }
}
