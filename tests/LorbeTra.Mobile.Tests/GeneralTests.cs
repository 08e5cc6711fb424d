/*
 * Covers the app's general pages on a simulated phone: notifications and pushes from the
 * in-process backend, announcement ads and their contact links, settings, help and contact pages,
 * the referral invite, and the version gate at start. Most tests seed backend state, sign in,
 * drive screens with text commands and match the render. RespondAsOwner plays the other side of a
 * booking by calling the backend's HTTP API as that owner, and this is what makes the backend
 * record a push. Tests that restart the app pass one storage value to each start, so a later start
 * finds the earlier start's session.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The general pages: notifications and push, announcements, settings, help, contact us, invite friends, the update gate.</summary>
    public class GeneralTests : BackendTest
    {
        /// <summary>What the owner of a rental does on their own phone: accepts or rejects it (1 or 2) through the backend.</summary>
        static async Task RespondAsOwner(ApiServer api, User owner, Rental rental, int status)
        {
            // Registers a bearer token for the owner in the backend's token table, so the request
            // below authenticates as that user without a sign-in.
            api.State.Tokens["token-" + owner.Username] = owner.Username;
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "token-" + owner.Username);
            // Status 1 accepts and 2 rejects; in these tests they produce pushes of type
            // BookingSuccessfully and HostRejectBooking. EnsureSuccessStatusCode below throws on a
            // non-success reply and so fails the test.
            var body = new StringContent("{\"CarRentalRequestId\": " + rental.Id + ", \"CarRentalRequestStatus\": " + status + "}", Encoding.UTF8, "application/json");
            (await http.PostAsync(api.Address + "api/v1/rental/OwnerResponseCarRentalRequest", body)).EnsureSuccessStatusCode();
        }

        [Fact]
        public async Task NotificationsAreListedAndRefreshedAndAPushSentWhileTheAppRunsReachesItsHandler()
        {
            var me = Backend.Registered(api, "60123456789");
            var other = Backend.Registered(api, "60199999999");
            var mine = Backend.Listed(api, me, 9002, 3.1500, 101.6900);
            var myBooking = Backend.Booked(api, Backend.Listed(api, other, 9001, 3.1400, 101.6870), me, 9101, 0);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            // Signing in registers the phone for pushes; the id stored on the user is the address
            // every push to this user must carry.
            string playerId = api.State.Users[me.Username].OneSignalPlayerId;
            Assert.False(string.IsNullOrEmpty(playerId));

            // The list starts empty. A notification added to state shows only after Refresh
            // reloads the page.
            string empty = phone.Do("tap NotificationLabel");
            Assert.Contains("No notification", empty);
            api.State.Notifications.Add(new Notification { Id = 9800, Username = me.Username, Type = 2, Title = "Car approved", Message = "Perodua Myvi 9002 is approved.", CreatedAt = DateTime.UtcNow });
            string listed = phone.Do("tap Refresh");
            Assert.Contains("NotLV CollectionView (1 item)", listed);
            Assert.Contains("Label \"Car approved\"", listed);
            Assert.Contains("Label \"Perodua Myvi 9002 is approved.\"", listed);

            string home = phone.Do("back", "tap SwitchCircle");
            // Before any request exists, the dashboard shows no rental request card.
            Assert.DoesNotContain("RentalRequestCard", home);
            // Meanwhile a renter asks for my car, and the other owner accepts my own booking: the backend pushes that to me.
            Backend.Booked(api, mine, other, 9102, 0);
            // Booking my car makes no push by itself; only the other owner's response does, which
            // is why exactly one push is recorded, addressed to my player id.
            await RespondAsOwner(api, other, myBooking, 1);
            var push = Assert.Single(api.State.Pushes);
            Assert.Equal(playerId, push.PlayerId);
            Assert.Equal("BookingSuccessfully", push.Type);

            // The app's handler of a booking push reloads the dashboard's latest rental request.
            string refreshed = phone.Do("wait 1000");
            // wait 1000 gives the running app time to receive the push. Delivery is recorded on
            // the push, and the reloaded dashboard now shows the pending request for my car.
            Assert.True(push.IsDelivered);
            Assert.Contains("RentalRequestCard PancakeView", refreshed);
            // The accepted booking also appears in the notification list.
            Assert.Contains("Booking accepted", phone.Do("tap NotificationLabel"));
        }

        [Fact]
        public async Task ARestartedPhoneKeepsItsRegistrationAndStillGetsPushesUntilTheUserLogsOut()
        {
            var me = Backend.Registered(api, "60123456789");
            var other = Backend.Registered(api, "60199999999");
            var mine = Backend.Listed(api, me, 9002, 3.1500, 101.6900);
            var theirs = Backend.Listed(api, other, 9001, 3.1400, 101.6870);
            var accepted = Backend.Booked(api, theirs, me, 9101, 0);
            var rejected = Backend.Booked(api, theirs, me, 9103, 0);
            // Moved a day later so the two requests on the same car start at different times.
            rejected.StartTime = rejected.StartTime.AddDays(1);
            // The same storage value goes to both starts, so the second phone resumes the first
            // one's signed-in session without SignIn.
            string storage = Backend.NewPhone();
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                // Disposing this phone at the end of the block ends that run of the app before the
                // restart.
                phone.SignIn(me);
            }
            string playerId = api.State.Users[me.Username].OneSignalPlayerId;

            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                phone.Do("tap SwitchCircle");
                Backend.Booked(api, mine, other, 9102, 0);
                await RespondAsOwner(api, other, accepted, 1);
                // A push still reaches the restarted app.
                Assert.Contains("RentalRequestCard PancakeView", phone.Do("wait 1000"));
                Assert.Equal(playerId, api.State.Users[me.Username].OneSignalPlayerId);
                // The restart neither changes the player id nor registers the push tag again: the
                // call log holds that call once, from the first start.
                Assert.Single(Calls.Split('\n'), l => l.Contains("registerOneSignalAccTag"));

                // After logging out the app is on onboarding; a push sent afterwards is recorded
                // but not delivered.
                Assert.Contains("== page OnBoardingPage", phone.Do("tap ProfileImage", "tap Log out", "answer Yes"));
                await RespondAsOwner(api, other, rejected, 2);
                phone.Do("wait 1000");
                Assert.Equal("HostRejectBooking", api.State.Pushes.Last().Type);
                Assert.False(api.State.Pushes.Last().IsDelivered);
            }
        }

        [Fact]
        public async Task TheRenterAndOwnerAdsOpenTheirDetailsWhoseLinksOpenMailPhoneMapAndWebsite()
        {
            var me = Backend.Registered(api, "60123456789");
            // The extra contacts go into the first seeded announcement, the one the renter ad
            // shows. Type 3 is a phone number and type 10 a map location.
            var contacts = (JsonArray)api.State.Seed.Announcements[0]["Contacts"];
            contacts.Add(JsonNode.Parse("{ \"ContactType\": 3, \"Display\": \"Call us\", \"Url\": \"60312345678\" }"));
            contacts.Add(JsonNode.Parse("{ \"ContactType\": 10, \"Display\": \"Find us\", \"Url\": \"3.1579, 101.7116\" }"));
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string renterAd = phone.Do("tap AdCard");
            Assert.Contains("== page AnnouncementDetailPage", renterAd);
            Assert.Contains("Label \"Rent a car near you\"", renterAd);
            Assert.Contains("Label \"Find a car near you and book it by the hour or by the day.\"", renterAd);
            Assert.Contains("* opened: launcher mailto:help@carshare.example", phone.Do("tap Email us"));
            // The phone contact is opened with a plus added before the number.
            Assert.Contains("* opened: launcher tel:+60312345678", phone.Do("tap Call us"));
            // The map location is opened with the space after the comma removed.
            Assert.Contains("* opened: map 3.1579,101.7116", phone.Do("tap Find us"));

            // Back, switch, then the other ad: the owner's ad has its own contacts and no email
            // one.
            string ownerAd = phone.Do("back", "tap SwitchCircle", "tap AdCard");
            Assert.Contains("Label \"Earn from your car\"", ownerAd);
            Assert.DoesNotContain("Email us", ownerAd);
            Assert.Contains("* opened: browser https://www.carshare.example/", phone.Do("tap Website"));
        }

        [Fact]
        public async Task SettingsHelpContactUsAndARentalsHelpCentreOpenWhatTheyOffer()
        {
            var me = Backend.Registered(api, "60123456789");
            var owner = Backend.Registered(api, "60199999999");
            // An accepted booking gives the user a current rental, whose card is tapped further
            // down.
            await RespondAsOwner(api, owner, Backend.Booked(api, Backend.Listed(api, owner, 9001, 3.1400, 101.6870), me, 9101, 0), 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string settings = phone.Do("tap ProfileLabel", "tap Settings");
            // Its one control, the push toggle, is wired to nothing.
            Assert.Contains("Label \"Push notifications\"", settings);
            Assert.Contains("Switch off", settings);

            // Help's Faq opens in the browser rather than in a page of the app.
            Assert.Contains("* opened: browser https://www.carshare.example/faq/", phone.Do("back", "tap Help", "tap Faq"));
            string contact = phone.Do("back", "tap Contact us");
            Assert.Contains("== page ContactUsPage", contact);
            Assert.Contains("* opened: launcher mailto:help@carshare.example", phone.Do("tap Email us"));
            // Unlike the announcement's phone contact, this number is opened without a plus.
            Assert.Contains("* opened: launcher tel:1700000000", phone.Do("tap Call us"));
            Assert.Contains("* opened: browser https://wa.me/60100000000", phone.Do("tap Whats app us"));

            // A rental's page reaches the help centre's chat.
            string rental = phone.Do("back", "back", "back", "tap CurrentBookingCard");
            // The three backs leave the contact page for the dashboard, where the current booking
            // card opens the trip page.
            Assert.Contains("== page TripStatusPage", rental);
            Assert.Contains("* opened: browser https://wa.me/60000000000", phone.Do("tap Help centre"));

        }

        [Fact]
        public async Task TheReferralCodeIsShownCopiedSharedAndShownAsAQrCode()
        {
            var me = Backend.Registered(api, "60123456789");
            // Set on the stored user before the app starts, so the invite page loads it.
            me.ReferralCode = "ALI2026";
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            string invite = phone.Do("tap ProfileLabel", "tap Invite friends");
            Assert.Contains("Label \"ALI2026\"", invite);
            // Tapping the code copies it to the clipboard and shows a toast.
            Assert.Contains("* toast: Referral code copied", phone.Do("tap ALI2026"));
            Assert.Equal("ALI2026", Xamarin.Essentials.Platform.ClipboardText);
            // Section runs from the share marker to the end of the render, so the code must be in
            // the shared text itself.
            Assert.Contains("ALI2026", Backend.Section(phone.Do("tap ic_share"), "* opened: share", null));
            string qr = phone.Do("tap ic_qr_code");
            Assert.Contains("== popup ReferralCodeQrPopupPage", qr);
            // The popup renders the code as a barcode image view.
            Assert.Contains("qrImage ZXingBarcodeImageView", qr);
        }

        [Fact]
        public async Task ANewerVersionOnTheBackendOffersTheDownloadOrQuitsAndTheAppsOwnVersionLetsTheUserIn()
        {
            var me = Backend.Registered(api, "60123456789");
            string storage = Backend.NewPhone();
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                // With the latest version as seeded, sign-in lands on home and no gate appears.
                string home = phone.SignIn(me);
                Assert.Contains("== page HomePage", home);
                Assert.DoesNotContain("Update required", home);
            }

            // Raising the latest Android version setting above the app's own makes the next start
            // stop at the gate.
            api.State.Seed.Settings.First(s => s.Key == "AppLatestVersionAndroid").Value = "1.1";
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                // The gate shows at start, before any command, so the screen is rendered directly;
                // the session comes from the reused storage.
                string gate = phone.Screen.Render();
                Assert.Contains("== popup ResultPopupPage", gate);
                Assert.Contains("Update required", gate);
                string download = phone.Do("tap Download app now");
                Assert.Contains("* opened: browser http://download.example/link/DownloadApp", download);
            }
            // A third start shows the gate again because the setting is unchanged, and Quit closes
            // the app.
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                Assert.Contains("* app closed", phone.Do("tap Quit"));
                Assert.True(phone.Phone.Closed);
            }
        }
    }
}
