/*
 * Drives a phone started by DeviceHost against the api server through the profile screens, and
 * checks both the rendered screen text and the server's stored state in api.State. Each test seeds
 * its users on the server first, then starts the phone, signs in with SignIn and sends gesture
 * scripts through Do, which returns the resulting screen as text. Tests that check a restart pass
 * the same storage string from Backend.NewPhone to both starts, so the second phone begins from
 * what the first one left behind.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The profile reached from the dashboard: viewing it, editing the address, logging out and deleting the account.</summary>
    public class ProfileTests : BackendTest
    {
        /// <summary>A registered user whose identity check (KYC) was approved: personal details with an address and a valid licence.</summary>
        static User Verified(ApiServer api, string phone)
        {
            // Backend.Registered adds the user to the server, and the flags set below make the
            // profile show Verified rather than Verify now or Upload again license.
            var user = Backend.Registered(api, phone);
            user.IsPersonalDetailsSubmitted = true;
            user.IsVerified = true;
            // A licence valid for two years keeps the user on the verified path, and the
            // expired-licence test moves it two days into the past to reach the renewal page.
            user.LicenseExpiryDate = DateTime.UtcNow.AddYears(2);
            // The selfie bytes are served from the server's files, so the document URL built under
            // api.Address resolves. It is stored under document key 7 as given.
            api.State.Files["selfie.jpg"] = new byte[] { 1, 2, 3 };
            user.Documents[7] = api.Address + "files/selfie.jpg";
            // The edit form fills its entries from AddressOne, PostalCode and StateName, and the
            // first test checks the form for exactly those values. StateId 12 is the preselected
            // state.
            user.Address = new Location { Id = 7001, Address = "2 Jalan Lama ", AddressOne = "2 Jalan Lama", CityName = "Petaling Jaya", PostalCode = 46000, StateId = 12, StateName = "Selangor", Username = phone };
            return user;
        }

        [Fact]
        public async Task AnEditedAddressIsStoredAndShownAgain()
        {
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            // SignIn must end on the dashboard before the profile tab can be tapped.
            Assert.Contains("== page HomePage", phone.SignIn(me));

            string profile = phone.Do("tap ProfileLabel");
            Assert.Contains("== page MainProfilePage", profile);
            Assert.Contains("Label \"User 60123456789\"", profile);
            Assert.Contains("Label \"Verified\"", profile);

            string edit = phone.Do("tap View edit profile");
            Assert.Contains("== page EditProfilePage", edit);
            Assert.Contains("Entry \"2 Jalan Lama\" placeholder \"Address 1\"", edit);
            Assert.Contains("Entry \"46000\" placeholder \"Postcode\"", edit);
            Assert.Contains("Label \"Selangor\"", edit);
            Assert.Contains("Entry \"60123456789\" placeholder \"Phone\"", edit);
            Assert.DoesNotContain("crash", edit);

            // Each type step fills the entry whose placeholder is named. Tapping the current state
            // label opens the state list popup and does not save anything.
            string states = phone.Do("type Address 1 = 1 Jalan Ampang", "type Address 2 = Tingkat 3", "type City = Kuala Lumpur", "type Postcode = 50450", "tap Selangor");
            Assert.Contains("== popup ListPopupPage", states);
            // Choosing the state in the popup closes it, and Update sends the form and returns to
            // the profile with the Updated toast.
            string back = phone.Do("tap Kuala Lumpur", "tap Update");
            Assert.Contains("== page MainProfilePage", back);
            Assert.Contains("* toast: Updated", back);

            var stored = api.State.Users[me.Username].Address;
            Assert.Equal("1 Jalan Ampang", stored.AddressOne);
            Assert.Equal("Tingkat 3", stored.AddressTwo);
            // The stored Address joins AddressOne and AddressTwo with one space: "1 Jalan Ampang"
            // and "Tingkat 3" give "1 Jalan Ampang Tingkat 3".
            Assert.Equal("1 Jalan Ampang Tingkat 3", stored.Address);
            Assert.Equal("Kuala Lumpur", stored.CityName);
            Assert.Equal(50450, stored.PostalCode);
            // Picking Kuala Lumpur stores state id 14, the same id the search tests give their
            // Kuala Lumpur cars.
            Assert.Equal(14, stored.StateId);
            Assert.Equal("Kuala Lumpur", stored.StateName);

            string again = phone.Do("tap View edit profile");
            Assert.Contains("Entry \"1 Jalan Ampang\" placeholder \"Address 1\"", again);
            Assert.Contains("Entry \"Tingkat 3\" placeholder \"Address 2\"", again);
            Assert.Contains("Entry \"Kuala Lumpur\" placeholder \"City\"", again);
            Assert.Contains("Entry \"50450\" placeholder \"Postcode\"", again);
            // Backend.Section narrows the screen to the Frame ending at the phone entry, so the
            // match proves that the form's state label shows the new state and not some other
            // Kuala Lumpur text on the page.
            Assert.Contains("Label \"Kuala Lumpur\"", Backend.Section(again, "Frame", "Entry \"60123456789\""));
        }

        [Fact]
        public async Task AnAddressWithoutACityOrWithAPostcodeThatIsNoNumberIsNotSentAndCancellingTheStateListKeepsTheState()
        {
            var me = Verified(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);
            phone.Do("tap ProfileLabel", "tap View edit profile");

            // Cancel must keep the preselected state label instead of clearing it.
            string cancelled = phone.Do("tap Selangor", "tap Cancel");
            Assert.Contains("== page EditProfilePage", cancelled);
            Assert.Contains("Label \"Selangor\"", cancelled);

            // Address 1 is changed as well, so that if validation let the form through, the stored
            // AddressOne checked below would differ.
            string refused = phone.Do("type Address 1 = 1 Jalan Ampang", "type City = ", "tap Update");
            Assert.Contains("== page EditProfilePage", refused);
            Assert.Contains("Label \"Fillin required field\"", refused);
            Assert.DoesNotContain("toast", refused);
            var stored = api.State.Users[me.Username].Address;
            Assert.Equal("2 Jalan Lama", stored.AddressOne);
            Assert.Equal("Petaling Jaya", stored.CityName);

            // "5O450" has the letter O where a digit belongs, so the postcode is not a number. The
            // stored 46000 shows that nothing was sent.
            string letter = phone.Do("type City = Kuala Lumpur", "type Postcode = 5O450", "tap Update");
            Assert.Contains("Label \"Numeric field\"", letter);
            Assert.DoesNotContain("toast", letter);
            Assert.Equal(46000, api.State.Users[me.Username].Address.PostalCode);
        }

        [Fact]
        public async Task AnUnverifiedUserIsSentToVerifyAndOneWithAnExpiredLicenceToRenewIt()
        {
            var unverified = Backend.Registered(api, "60111111111");
            var expired = Verified(api, "60122222222");
            // Two days in the past expires the licence while IsVerified stays true.
            expired.LicenseExpiryDate = DateTime.UtcNow.AddDays(-2);

            // Each phone is disposed before the next starts, and each gets fresh storage.
            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(unverified);
                string profile = phone.Do("tap ProfileLabel");
                Assert.Contains("Label \"Verify now\" [tap]", profile);
                Assert.DoesNotContain("Label \"Verified\"", profile);
                Assert.Contains("== page VerifyInfoPage", phone.Do("tap View edit profile"));
            }

            await using (var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone()))
            {
                phone.SignIn(expired);
                string profile = phone.Do("tap ProfileLabel");
                Assert.Contains("Label \"Upload again license\"", profile);
                Assert.DoesNotContain("Label \"Verified\"", profile);
                Assert.Contains("== page SecondDetailsPage", phone.Do("tap View edit profile"));
            }
        }

        [Fact]
        public async Task LoggingOutOpensTheOnboardingPageAlsoAfterARestart()
        {
            var me = Backend.Registered(api, "60123456789");
            // Both starts get this storage, which is how the test makes the second DeviceHost act
            // as the same phone after a restart.
            string storage = Backend.NewPhone();
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                phone.SignIn(me);
                string asked = phone.Do("tap ProfileImage", "tap Log out");
                Assert.Contains("== alert \"Confirmation\"", asked);
                // Answering No must leave the user on the profile, signed in.
                Assert.Contains("== page MainProfilePage", phone.Do("answer No"));

                string onboarding = phone.Do("tap Log out", "answer Yes");
                Assert.Contains("== page OnBoardingPage", onboarding);
                Assert.Contains("Button \"Login\" [tap]", onboarding);
            }

            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                Assert.Contains("== page OnBoardingPage", phone.Screen.Render());
            }
            // Logging out must not mark the account deleted on the server.
            Assert.False(api.State.Users[me.Username].IsDeleted);
        }

        [Fact]
        public async Task ADeletedAccountOpensTheOnboardingPageAlsoAfterARestartAndCannotLogIn()
        {
            var me = Backend.Registered(api, "60123456789");
            string storage = Backend.NewPhone();
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                phone.SignIn(me);
                string asked = phone.Do("tap ProfileLabel", "tap Delete account");
                Assert.Contains("== popup ResultPopupPage", asked);
                Assert.Contains("Confirm delete account", asked);

                string done = phone.Do("tap Confirm");
                Assert.Contains("Delete account successfully", done);
                Assert.Contains("== page OnBoardingPage", phone.Do("answer Ok"));
            }
            // Deleting both marks the user deleted and removes every token mapped to the username,
            // so the old session no longer works.
            Assert.True(api.State.Users[me.Username].IsDeleted);
            Assert.DoesNotContain(me.Username, api.State.Tokens.Values);

            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                Assert.Contains("== page OnBoardingPage", phone.Screen.Render());
                // The number typed is the username without its first two digits, the same form the
                // other login steps use. With Backend.Password it must still be refused.
                string refused = phone.Do("tap Login", "type PhoneNumberField = 123456789", "type PasswordField = " + Backend.Password, "tap Next");
                Assert.Contains("Failed to login", refused);
                Assert.Contains("== page LoginPage", phone.Do("answer OK"));
            }
        }

        [Fact]
        public async Task DeletingIsCancelledWithNoAndRefusedWhileABookingIsInProgress()
        {
            var me = Backend.Registered(api, "60123456789");
            var owner = Backend.Registered(api, "60198887777");
            // Backend.Listed puts car 9001 of the other owner at the given coordinates, and Booked
            // gives this user booking 9101 of it, so a booking is in progress when deletion is
            // tried.
            Backend.Booked(api, Backend.Listed(api, owner, 9001, 3.1400, 101.6870), me, 9101, 1);
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.SignIn(me);

            // No in the confirmation popup returns to the profile and leaves the account as it
            // was.
            Assert.Contains("== page MainProfilePage", phone.Do("tap ProfileLabel", "tap Delete account", "tap No"));
            Assert.False(api.State.Users[me.Username].IsDeleted);

            string refused = phone.Do("tap Delete account", "tap Confirm");
            Assert.Contains("== alert \"Error\"", refused);
            Assert.Contains("You have a booking in progress", refused);
            string stays = phone.Do("answer Ok");
            Assert.Contains("== page MainProfilePage", stays);
            Assert.Contains("Label \"User 60123456789\"", stays);
            Assert.False(api.State.Users[me.Username].IsDeleted);
            // The token stays, so the session survives the refused deletion.
            Assert.Contains(me.Username, api.State.Tokens.Values);
        }
    }
}
