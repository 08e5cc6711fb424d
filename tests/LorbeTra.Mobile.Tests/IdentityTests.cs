/*
 * Walks identity verification on a simulated phone: from the profile to a status hub, then two
 * details pages and three photo pages, against an in-process backend whose user record is checked
 * after each step. Tests set the stored user's flags and document map to put the hub in a given
 * state, then check which page Verify now opens and what reaches the backend, and when. Details
 * stay on the phone until the licence details page is done, and photos until the step's last page
 * is submitted, so the assertions in between check that nothing was sent. Each stored photo is
 * checked to be a PNG by its first bytes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>Identity verification (KYC) from the profile: the status hub, the details and document steps, and
    /// renewing an expired driving licence.</summary>
    public class IdentityTests : BackendTest
    {
        /// <summary>
        /// The username of the one user each test registers; ProfileAsync finds that user in
        /// backend state by it.
        /// </summary>
        const string Phone = "60123456789";

        /// <summary>The signed-in user's profile page, reached from the dashboard.</summary>
        static async Task<DeviceHost> ProfileAsync(ApiServer api)
        {
            // The caller owns the returned phone and disposes it with await using.
            var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            string home = phone.SignIn(api.State.Users[Phone]);
            Assert.Contains("== page HomePage", home);
            Assert.Contains("== page MainProfilePage", phone.Do("tap ProfileLabel"));
            return phone;
        }

        /// <summary>
        /// Looks up the upload by the last path segment of its URL and checks that it begins with
        /// the four-byte PNG signature. A URL with no stored file throws, which fails the test.
        /// </summary>
        static bool IsPng(ApiServer api, string url) => api.State.Files[url.Substring(url.LastIndexOf('/') + 1)].Take(4).SequenceEqual(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });

        [Fact]
        public async Task NewUserVerifiesIdentityStepByStepAndEndsOnTheRegisterDonePage()
        {
            var me = Backend.Registered(api, Phone);
            await using var phone = await ProfileAsync(api);

            // Opened from the profile, the hub offers back instead of skip.
            string hub = phone.Do("tap Verify now");
            Assert.Contains("== page VerifyInfoPage", hub);
            Assert.Contains("Image image ic_black_back [tap]", hub);
            Assert.DoesNotContain("Skip", hub);
            Assert.Contains("Image image ic_personal_details", hub);

            // The hub's Verify now opens the first missing step, here the personal details.
            Assert.Contains("== page FirstDetailsPage", phone.Do("tap Verify now"));
            // Dates are typed as day, month and year in separate fields, so 05 then 03 becomes day
            // 5 of month 3. The state is tapped from the list the postal-code autocomplete offers.
            phone.Do("type FirstNameField = Aina", "type LastNameField = Rahman", "type IdentificationNumberField = 900305145678",
                "type DDEntry = 05", "type MMEntry = 03", "type YYEntry = 1990", "type AgeField = 36", "type RaceField = Malay",
                "type GenderField = Female", "type Address1Field = 12 Jalan Ampang", "type CityField = Kuala Lumpur", "type AutoCompleteSearch = 50450",
                "tap AutoCompleteState", "tap Kuala Lumpur");
            Assert.Contains("== page SecondDetailsPage", phone.Do("tap Next"));
            // Leaving the first details page sends nothing yet.
            Assert.False(me.IsPersonalDetailsSubmitted);

            // The licence details go with the personal details, in one call.
            string ic = phone.Do("type LicenseNumberField = D1234567", "type DDEntry = 31", "type MMEntry = 12", "type YYEntry = 2030", "tap Next");
            // Next on the licence page sends both pages at once. The country is stored as Malaysia
            // because its checkbox was left untouched.
            Assert.Contains("== page FirstDocumentPage", ic);
            Assert.True(me.IsPersonalDetailsSubmitted);
            Assert.Equal("Aina Rahman", me.Name);
            Assert.Equal("900305145678", me.IcPassport);
            Assert.Equal("Malaysia", me.Country);
            Assert.Equal(new DateTime(1990, 3, 5), me.DOB);
            Assert.Equal("12 Jalan Ampang", me.Address.AddressOne);
            Assert.Equal(50450, me.Address.PostalCode);
            Assert.Equal("Kuala Lumpur", me.Address.StateName);
            Assert.Equal("D1234567", me.LicenseNumber);
            Assert.Equal(new DateTime(2030, 12, 31), me.LicenseExpiryDate);

            // The two grants answer the permission prompts of the first photo; the second frame is
            // then tapped with no further prompt.
            ic = phone.Do("tap FrontICFrame", "grant", "grant", "tap BackICFrame");
            // Section between the two frames checks that the front frame itself now holds the
            // picked image.
            Assert.Contains("CachedImage image (StreamImageSource)", Backend.Section(ic, "FrontICFrame", "BackICFrame"));
            Assert.Contains("== page SecondDocumentPage", phone.Do("tap Next"));
            Assert.Contains("== page ThirdDocumentPage", phone.Do("tap FrontLicenseFrame", "tap BackLicenseFrame", "tap Next"));
            // The photos are all sent with the selfies.
            Assert.Empty(me.Documents);

            // Submit on the selfie page uploads all six photos together and marks the user
            // verified.
            string done = phone.Do("tap SelfieWithICFrame", "tap SelfieWithLicenseFrame", "tap Submit");
            Assert.Contains("== page RegisterDonePage", done);
            // Document types 1 to 6 are stored: the licence sides, the IC sides and the two
            // selfies holding a document.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, me.Documents.Keys.OrderBy(k => k));
            Assert.All(me.Documents.Values, url => Assert.True(IsPng(api, url)));
            Assert.True(me.IsVerified);

            Assert.Contains("== page HomePage", phone.Do("tap Explore now"));
            string profile = phone.Do("tap ProfileLabel");
            Assert.Contains("Label \"Aina Rahman\"", profile);
            Assert.Contains("Label \"Verified\"", profile);
            // Once the user is verified, the profile no longer offers verification.
            Assert.DoesNotContain("Verify now", profile);
        }

        [Fact]
        public async Task ExpiredLicenceIsRenewedWithNewDetailsAndPhotos()
        {
            var me = Backend.Registered(api, Phone);
            me.IsPersonalDetailsSubmitted = true;
            me.LicenseNumber = "D0000001";
            // The licence expired three days before the current date, so the profile asks for it
            // again.
            me.LicenseExpiryDate = DateTime.UtcNow.Date.AddDays(-3);
            // With all six documents on record, the expired licence is the only thing asked for.
            foreach (int type in new[] { 1, 2, 3, 4, 5, 6 })
            {
                me.Documents[type] = "earlier/" + type + ".jpg";
            }
            me.IsVerified = true;
            // Kept so the test can show which documents are replaced: the licence front changes,
            // the selfie does not.
            string oldFront = me.Documents[1], oldSelfie = me.Documents[5];
            await using var phone = await ProfileAsync(api);

            // Screen.Text reads the profile as it stands, without a command; it carries the
            // renewal notice.
            Assert.Contains("Upload again license", phone.Screen.Text);
            // Verify now skips the hub and opens the licence details page, with the number field
            // empty rather than prefilled.
            string details = phone.Do("tap Verify now");
            Assert.Contains("== page SecondDetailsPage", details);
            Assert.Contains("LicenseNumberField Entry \"\"", details);

            string photos = phone.Do("type LicenseNumberField = D7654321", "type DDEntry = 01", "type MMEntry = 06", "type YYEntry = 2031", "tap Next");
            Assert.Contains("== page SecondDocumentPage", photos);
            // Nothing is sent before the photos are in.
            Assert.Equal("D0000001", me.LicenseNumber);

            // Next on the licence photo page sends the new details and both licence photos, then
            // returns to the profile, which no longer shows the renewal notice.
            string profile = phone.Do("tap FrontLicenseFrame", "grant", "grant", "tap BackLicenseFrame", "tap Next");
            Assert.Contains("== page MainProfilePage", profile);
            Assert.Contains("Label \"Verified\"", profile);
            Assert.DoesNotContain("Upload again license", profile);
            Assert.Equal("D7654321", me.LicenseNumber);
            // Typed as day 01 and month 06, stored as month 6, day 1.
            Assert.Equal(new DateTime(2031, 6, 1), me.LicenseExpiryDate);
            Assert.NotEqual(oldFront, me.Documents[1]);
            Assert.True(IsPng(api, me.Documents[1]) && IsPng(api, me.Documents[2]));
            // Only the licence is sent again.
            Assert.Equal(oldSelfie, me.Documents[5]);
        }

        [Fact]
        public async Task HubResumesAtTheFirstMissingStep()
        {
            var me = Backend.Registered(api, Phone);
            // With personal details flagged as done, the hub ticks them and points to the document
            // step.
            me.IsPersonalDetailsSubmitted = true;
            await using var phone = await ProfileAsync(api);

            // Personal details in: the IC step.
            string hub = phone.Do("tap Verify now");
            Assert.Contains("Image image ic_green_tick", hub);
            Assert.Contains("Image image ic_document", hub);
            Assert.Contains("== page FirstDocumentPage", phone.Do("tap Verify now"));

            // IC in too: the licence step, then the selfies, and only the missing photos are sent.
            me.Documents[3] = "earlier/3.jpg";
            me.Documents[4] = "earlier/4.jpg";
            Assert.Contains("== page VerifyInfoPage", phone.Do("back"));
            Assert.Contains("== page SecondDocumentPage", phone.Do("tap Verify now"));
            // The licence photos are taken, and Next leads to the selfie page.
            Assert.Contains("== page ThirdDocumentPage", phone.Do("tap FrontLicenseFrame", "grant", "grant", "tap BackLicenseFrame", "tap Next"));

            // Licence in too (sent from elsewhere meanwhile): the selfie step.
            me.Documents[1] = "earlier/1.jpg";
            me.Documents[2] = "earlier/2.jpg";
            Assert.Contains("== page SecondDocumentPage", phone.Do("back"));
            Assert.Contains("== page VerifyInfoPage", phone.Do("back"));
            Assert.Contains("== page ThirdDocumentPage", phone.Do("tap Verify now"));
            // Kept to check that the IC front is not uploaded again.
            string icFront = me.Documents[3];
            // This time the plain selfie is taken too, and it is stored as document 7.
            Assert.Contains("== page RegisterDonePage", phone.Do("tap SelfieWithICFrame", "tap SelfieWithLicenseFrame", "tap SelfieOnlyFrame", "tap Submit"));
            Assert.Equal(icFront, me.Documents[3]);
            Assert.True(IsPng(api, me.Documents[7]));
            Assert.True(me.IsVerified);
        }

        [Fact]
        public async Task InvalidDetailsShowTheirMessageAndAForeignerNamesTheCountry()
        {
            var me = Backend.Registered(api, Phone);
            await using var phone = await ProfileAsync(api);
            // The profile's Verify now opens the hub, and the hub's opens the first details page.
            phone.Do("tap Verify now", "tap Verify now");

            // Section between the last-name field and the Malaysia checkbox ties the
            // required-field message to the empty name fields.
            Assert.Contains("Fillin required field", Backend.Section(phone.Do("tap Next"), "LastNameField", "MalaysiaCB"));
            // A foreigner must pick the country of the passport.
            phone.Do("type FirstNameField = John", "type LastNameField = Tan", "tap MalaysiaCB", "type IdentificationNumberField = E1234567");
            // Section between the ID field and the day field places the message at the country,
            // which is still unset.
            Assert.Contains("Fillin required field", Backend.Section(phone.Do("tap Next"), "IdentificationNumberField", "DDEntry"));
            string countries = phone.Do("tap Country");
            Assert.Contains("== page CountryNamePage", countries);
            // Typing filters the list: sing keeps Singapore and drops Thailand.
            Assert.Contains("Label \"Singapore\"", phone.Do("type entryInput = sing"));
            Assert.DoesNotContain("Thailand", phone.Screen.Text);
            // The picked country shows on the details page, between the checkbox and the ID field.
            Assert.Contains("Label \"Singapore\"", Backend.Section(phone.Do("pick Singapore"), "MalaysiaCB", "IdentificationNumberField"));

            // The date must exist; the age must be a number; the address needs a state.
            phone.Do("type DDEntry = 31", "type MMEntry = 02", "type YYEntry = 1990");
            // Day 31 of month 2 does not exist, so the date is refused under the year field.
            Assert.Contains("Invalid date", Backend.Section(phone.Do("tap Next"), "YYEntry", "AgeField"));
            phone.Do("type DDEntry = 05", "type MMEntry = 03", "type AgeField = thirty");
            // A word in the age field is refused as not numeric.
            Assert.Contains("Numeric field", Backend.Section(phone.Do("tap Next"), "AgeField", "RaceField"));
            phone.Do("type AgeField = 36", "type RaceField = Chinese", "type GenderField = Male", "type Address1Field = 1 Orchard Road",
                "type CityField = Johor Bahru", "type AutoCompleteSearch = 80000");
            // Without a state picked from the autocomplete, Next stays on the page.
            string noState = phone.Do("tap Next");
            Assert.Contains("== page FirstDetailsPage", noState);
            Assert.Contains("Fillin required field", Backend.Section(noState, "AutoCompleteState", null));

            string licence = phone.Do("tap AutoCompleteState", "tap Johor", "tap Next");
            Assert.Contains("== page SecondDetailsPage", licence);
            // An empty licence number is refused first.
            Assert.Contains("Is required License number", phone.Do("tap Next"));
            phone.Do("type LicenseNumberField = S998877", "type DDEntry = 31", "type MMEntry = 02", "type YYEntry = 2030");
            // Day 31 in month 2 is refused for the expiry date too. Nothing has been sent yet: the
            // flag is false and the ID is still null.
            Assert.Contains("Invalid date", Backend.Section(phone.Do("tap Next"), "YYEntry", null));
            Assert.False(me.IsPersonalDetailsSubmitted);
            Assert.Null(me.IcPassport);

            // Changing only the day to 28 passes, and both pages are sent together with the
            // foreign country.
            Assert.Contains("== page FirstDocumentPage", phone.Do("type DDEntry = 28", "tap Next"));
            Assert.Equal("Singapore", me.Country);
            Assert.Equal("E1234567", me.IcPassport);
            Assert.Equal("Johor", me.Address.StateName);
            Assert.Equal(new DateTime(2030, 2, 28), me.LicenseExpiryDate);
        }

        [Fact]
        public async Task DocumentStepsNeedTheirRequiredPhotosBeforeAnythingIsSent()
        {
            var me = Backend.Registered(api, Phone);
            me.IsPersonalDetailsSubmitted = true;
            await using var phone = await ProfileAsync(api);
            // With personal details flagged as done, the hub's Verify now opens the IC page.
            phone.Do("tap Verify now", "tap Verify now");

            // Next with no photo raises the alert, and Ok returns to the same page.
            string alert = phone.Do("tap Next");
            Assert.Contains("== popup ResultPopupPage", alert);
            Assert.Contains("Please upload required photos", alert);
            Assert.Contains("== page FirstDocumentPage", phone.Do("tap Ok"));

            // Without photo access nothing is taken; the next tap asks again.
            string denied = phone.Do("tap FrontICFrame", "deny");
            // A denied prompt leaves the frame's default icon in place.
            Assert.Contains("Image image ic_front_ic", Backend.Section(denied, "FrontICFrame", "BackICFrame"));
            // Tapping the frame again raises the Photos permission prompt again.
            Assert.Contains("== permission Photos", phone.Do("tap FrontICFrame"));
            // One side is not enough.
            Assert.Contains("Please upload required photos", phone.Do("grant", "grant", "tap Next"));
            Assert.Contains("== page SecondDocumentPage", phone.Do("tap Ok", "tap BackICFrame", "tap Next"));

            // The licence step follows the same rule: the front side alone is refused.
            Assert.Contains("Please upload required photos", phone.Do("tap FrontLicenseFrame", "tap Next"));
            Assert.Contains("== page ThirdDocumentPage", phone.Do("tap Ok", "tap BackLicenseFrame", "tap Next"));
            // Both selfies with a document are needed; the plain selfie is not.
            Assert.Contains("Please upload required photos", phone.Do("tap SelfieWithICFrame", "tap SelfieOnlyFrame", "tap Submit"));
            // No photo reached the backend, and the user stays unverified.
            Assert.Empty(me.Documents);
            Assert.False(me.IsVerified);
        }
    }
}
