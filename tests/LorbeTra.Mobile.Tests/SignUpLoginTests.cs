/*
 * Drives the sign-up, OTP, login and password-reset pages on a DeviceHost and checks both the
 * screen text and api.State's users, tokens and sent OTPs. SignUp fills the sign-up form and
 * EnterOtp types one digit into each of the four OTP boxes. The tests then submit and read the
 * real code back through api.State.LastOtp. Calls is checked so that refused input is shown never
 * to reach the request it would make.
 */
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Device;
using Xunit;

namespace LorbeTra.Mobile.Tests
{
    /// <summary>The account: sign up, verify the phone with its OTP, log in, reset a forgotten password.</summary>
    public class SignUpLoginTests : BackendTest
    {
        /// <summary>
        /// A password the app accepts; "secret" is the one that fails its format check.
        /// </summary>
        const string NewPassword = "Secret#123";

        static string SignUp(DeviceHost phone, string number, string password, string confirm, string email)
        {
            // Fills the fields only and leaves the terms box and Continue to the caller, so a test
            // can submit with the terms unticked.
            return phone.Do("tap Sign up", "type PhoneNumberField = " + number, "type PasswordField = " + password,
                "type ConfirmPasswordField = " + confirm, "type EmailField = " + email);
        }

        /// <summary>Types the code into the OTP page's four boxes, a digit each.</summary>
        static string EnterOtp(DeviceHost phone, string code)
        {
            // The code must have at least four characters and only the first four are used. For
            // example, "4821" types 4 into entry, 8 into entry1, 2 into entry2 and 1 into entry3.
            return phone.Do("type entry = " + code[0], "type entry1 = " + code[1], "type entry2 = " + code[2], "type entry3 = " + code[3]);
        }

        [Fact]
        public async Task SignUpCreatesTheAccountAndAsksForTheCodeTextedToTheNumber()
        {
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            // +60 is the country code shown at first. Picking Singapore changes it to +65, and the
            // username becomes those digits followed by the number, 6581234567.
            phone.Do("tap Sign up", "tap +60");
            Assert.Contains("== page CountryCodePage", phone.Screen.Text);
            Assert.Contains("+65", phone.Do("pick Singapore"));
            // The space in the email is dropped before it is stored.
            SignUp(phone, "81234567", NewPassword, NewPassword, "me @example.com");
            string otp = phone.Do("tap tosCB", "tap Continue");

            Assert.Contains("== page OTPPage", otp);
            Assert.Contains("6581234567", otp);
            // Next stays disabled until the four digits are entered.
            Assert.Contains("Button \"Next\" [tap] (disabled)", otp);
            var user = api.State.Users["6581234567"];
            Assert.Equal(NewPassword, user.Password);
            Assert.Equal("me@example.com", user.Email);
            Assert.False(user.IsPhoneVerified);
            Assert.NotNull(api.State.LastOtp("6581234567"));
        }

        [Fact]
        public async Task SignUpMistakesShowTheirMessageAndSendNothing()
        {
            // The pre-registered number is used at the end to check the server's duplicate
            // refusal.
            Backend.Registered(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());

            // Every field is valid, but the terms are unticked and are checked first.
            SignUp(phone, "198765432", NewPassword, NewPassword, "me@example.com");
            Assert.Contains("Agree to tos", phone.Do("tap Continue"));
            Assert.Contains("== page SignUpPage", phone.Do("tap Ok"));

            phone.Do("tap tosCB");
            // Each check is met by fixing the field before it. The confirmation is checked first,
            // then the password format, then the email format, and each refusal keeps the page and
            // sends nothing.
            Assert.Contains("Password not same confirm password", phone.Do("type ConfirmPasswordField = Secret#124", "tap Continue"));
            Assert.Contains("Invalid password format", phone.Do("type PasswordField = secret", "type ConfirmPasswordField = secret", "tap Continue"));
            string email = phone.Do("type PasswordField = " + NewPassword, "type ConfirmPasswordField = " + NewPassword, "type EmailField = me@example", "tap Continue");
            Assert.Contains("Invalid email format", email);
            // Fixing the password clears its error, so only the email error remains.
            Assert.DoesNotContain("Invalid password format", email);
            Assert.Contains("== page SignUpPage", email);
            Assert.DoesNotContain("registerNewAccount", Calls);
            Assert.Single(api.State.Users);
            Assert.Empty(api.State.OtpsSent);

            // The server refuses a number that already has an account; the page stays.
            string taken = phone.Do("type PhoneNumberField = 123456789", "type EmailField = me@example.com", "tap Continue");
            // A number already in use passes every check on the phone and is refused by the
            // server. The existing password is kept and no OTP goes out.
            Assert.Contains("This phone number is already registered", taken);
            Assert.Contains("== page SignUpPage", phone.Do("answer Ok"));
            Assert.Equal(Backend.Password, api.State.Users["60123456789"].Password);
            Assert.Empty(api.State.OtpsSent);
        }

        [Fact]
        public async Task TheSignUpCodeVerifiesThePhoneAndSignsIn()
        {
            // The storage name is kept so a second DeviceHost can start on the same phone data.
            string storage = Backend.NewPhone();
            await using (var phone = await DeviceHost.StartAsync(api.Address, storage))
            {
                SignUp(phone, "123456789", NewPassword, NewPassword, "me@example.com");
                phone.Do("tap tosCB", "tap Continue");
                EnterOtp(phone, api.State.LastOtp("60123456789"));
                // The four digits enable Next.
                Assert.DoesNotContain("(disabled)", phone.Screen.Text);

                string next = phone.Do("tap Next");
                Assert.Contains("== page VerifyInfoPage", next);
                Assert.Contains("Verify your identity", next);
                Assert.True(api.State.Users["60123456789"].IsPhoneVerified);
                // A token for the new user shows the sign-in happened.
                Assert.Contains("60123456789", api.State.Tokens.Values);
            }

            // The same phone again: signed in, straight to the dashboard.
            await using var again = await DeviceHost.StartAsync(api.Address, storage);
            // The stored session skips login; grant answers a permission prompt on the way to the
            // home page.
            Assert.Contains("== page HomePage", again.Do("grant"));
        }

        [Fact]
        public async Task AWrongCodeIsRefusedAndAfterThreeMinutesANewCodeCanBeSent()
        {
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            SignUp(phone, "123456789", NewPassword, NewPassword, "me@example.com");
            phone.Do("tap tosCB", "tap Continue");
            string first = api.State.LastOtp("60123456789");
            string wrong = first == "1111" ? "2222" : "1111";

            EnterOtp(phone, wrong);
            Assert.Contains("Invalid OTP", phone.Do("tap Next"));
            Assert.Contains("== page OTPPage", phone.Do("answer Ok"));
            Assert.False(api.State.Users["60123456789"].IsPhoneVerified);
            // A wrong code neither verifies the phone nor issues a token.
            Assert.Empty(api.State.Tokens);

            // The resend is offered only once the countdown has run out.
            Assert.DoesNotContain("Resend code", phone.Screen.Text);
            // 181000 ms is 181 s, just past the three-minute countdown of 180 s, so the link is
            // shown.
            string resend = phone.Do("wait 181000");
            Assert.Contains("Resend code", resend);
            // Tapping the link sends a second code and hides it again.
            Assert.DoesNotContain("Resend code", phone.Do("tap Resend code"));
            Assert.Equal(2, api.State.OtpsSent.Count(o => o.Username == "60123456789"));
            // Last() reads the latest code sent to anyone; only this user has any here.
            string second = api.State.OtpsSent.Last().Code;

            // The new code replaces the first.
            Assert.True(api.State.OtpsSent.First(o => o.Username == "60123456789").IsUsed);
            // The first code is marked used once the second is sent.
            EnterOtp(phone, second);
            Assert.Contains("== page VerifyInfoPage", phone.Do("tap Next"));
            Assert.True(api.State.Users["60123456789"].IsPhoneVerified);
        }

        [Fact]
        public async Task AVerifiedAccountLogsInToTheDashboard()
        {
            var me = Backend.Registered(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            string home = phone.SignIn(me);

            Assert.Contains("== page HomePage", home);
            Assert.Contains("RenterLayout Grid", home);
            Assert.Contains("60123456789", api.State.Tokens.Values);
        }

        [Fact]
        public async Task AFailedLoginShowsTheAlertAndAnUnverifiedAccountGoesToTheOtpPage()
        {
            Backend.Registered(api, "60123456789");
            // This user is added directly with IsPhoneVerified left unset, so logging in leads to
            // the OTP page instead of a token.
            api.State.Users["60111111111"] = new User { Username = "60111111111", Password = NewPassword };
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());

            // Empty fields are checked on the phone.
            Assert.Contains("Is required Phone number", phone.Do("tap Login", "tap Next"));
            // Empty fields are refused one at a time, and neither refusal reaches the login
            // request.
            Assert.Contains("Is required Password", phone.Do("type PhoneNumberField = 123456789", "tap Next"));
            Assert.DoesNotContain("/Login", Calls);

            string failed = phone.Do("type PasswordField = wrong", "tap Next");
            Assert.Contains("Failed to login", failed);
            // This alert's button is "OK", unlike the "Ok" on the other alerts.
            Assert.Contains("== page LoginPage", phone.Do("answer OK"));
            Assert.Empty(api.State.Tokens);

            string otp = phone.Do("type PhoneNumberField = 111111111", "type PasswordField = " + NewPassword, "tap Next");
            Assert.Contains("== page OTPPage", otp);
            Assert.Contains("60111111111", otp);
            Assert.Empty(api.State.Tokens);
        }

        [Fact]
        public async Task AForgottenPasswordIsResetWithACodeAndTheNewOneLogsIn()
        {
            Backend.Registered(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());
            phone.Do("location 3.1390 101.6869", "tap Login", "tap Forgot password", "type PhoneNumberField = 123456789");
            Assert.DoesNotContain("Get code", phone.Do("tap Get code"));
            // Reset codes are looked up under the ResetPassword purpose, apart from sign-up codes.
            string code = api.State.LastOtp("60123456789", "ResetPassword");
            Assert.NotNull(code);

            // Next verifies the code as Verify now does.
            string form = phone.Do("type CodeField = " + code, "tap Next");
            Assert.Contains("PasswordField Entry", form);
            string done = phone.Do("type PasswordField = " + NewPassword, "type ConfirmPasswordField = " + NewPassword, "tap Next");
            Assert.Contains("Password reset successfully", done);
            // The new password is stored once the reset succeeds.
            Assert.Equal(NewPassword, api.State.Users["60123456789"].Password);

            string login = phone.Do("answer Ok");
            Assert.Contains("== page LoginPage", login);
            // The new password logs in; grant answers the permission prompt before the home page.
            string home = phone.Do("type PhoneNumberField = 123456789", "type PasswordField = " + NewPassword, "tap Next", "grant");
            Assert.Contains("== page HomePage", home);
        }

        [Fact]
        public async Task ResetMistakesAreRefusedAndLeaveThePasswordAsItWas()
        {
            Backend.Registered(api, "60123456789");
            await using var phone = await DeviceHost.StartAsync(api.Address, Backend.NewPhone());

            // An empty number is refused on the phone and sends no code.
            Assert.Contains("Is required Phone number", phone.Do("tap Login", "tap Forgot password", "tap Get code"));
            Assert.Empty(api.State.OtpsSent);

            Assert.Contains("This phone number is not registered", phone.Do("type PhoneNumberField = 199999999", "tap Get code"));
            // The link reads "Resend code" from the first request on.
            Assert.Contains("Resend code", phone.Do("answer Ok"));
            // The unregistered number was refused by the server, so no code was sent.
            Assert.Empty(api.State.OtpsSent);

            phone.Do("type PhoneNumberField = 123456789", "tap Resend code");
            string code = api.State.LastOtp("60123456789", "ResetPassword");
            // A wrong code is refused and the password fields stay hidden.
            Assert.Contains("Invalid OTP", phone.Do("type CodeField = " + (code == "1111" ? "2222" : "1111"), "tap Verify now"));
            Assert.DoesNotContain("PasswordField", phone.Do("answer Ok"));

            phone.Do("type CodeField = " + code, "tap Verify now", "type PasswordField = " + NewPassword, "type ConfirmPasswordField = Secret#124");
            // The password meets the format but the confirmation differs, so Next is refused.
            Assert.Contains("Invalid password format", phone.Do("tap Next"));
            Assert.Contains("Password not same confirm password", phone.Do("answer Ok"));
            // The password is still the one Backend.Registered gave, and no resetPassword call was
            // made.
            Assert.Equal(Backend.Password, api.State.Users["60123456789"].Password);
            Assert.DoesNotContain("resetPassword", Calls);
        }
    }
}
