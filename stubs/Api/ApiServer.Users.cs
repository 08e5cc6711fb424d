// Stands in for the backend's account endpoints (api/v1/user, api/v1/notification): sign-up, OTP, sign-in, KYC, profile, favourites, Pocket balance; and OneSignal's delivery of pushes to a device.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LorbeTra.Api
{
    public partial class ApiServer
    {
        static readonly string[] UserDocumentTypes = { null, "CarLicenseFront", "CarLicenseBack", "IcPassportFront", "IcPassportBack", "SelfieWithIcPassport", "SelfieWithCarLicense", "SelfieOnly" };

        void MapUsers(WebApplication app)
        {
            const string U = "/api/v1/user/";
            Post(app, U + "registerNewAccount", false, r =>
            {
                string phone = r.Str("PhoneNumber")?.Trim(), password = r.Str("Password"), email = r.Str("Email")?.Trim(), introducer = r.Str("IntroducerCode")?.Trim();
                if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(password))
                    throw new ApiException("Phone number and password are required");
                if (State.Users.TryGetValue(phone, out var existing) && !existing.IsDeleted && existing.IsPhoneVerified)
                    throw new ApiException("This phone number is already registered");
                if (!string.IsNullOrEmpty(email) && State.Users.Values.Any(u => !u.IsDeleted && u.Username != phone && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    throw new ApiException("This email is already registered");
                if (!string.IsNullOrEmpty(introducer) && !State.Users.Values.Any(u => !u.IsDeleted && u.ReferralCode == introducer))
                    throw new ApiException("Invalid referral code");
                var user = new User { Username = phone, Password = password, Email = email, IntroducerCode = introducer, JoinedDate = DateTime.UtcNow, ReferralCode = State.NewCode(6, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789") };
                State.Users[phone] = user;
                State.SendOtp(phone, "SignUp");
                return AuthUser(user, null);
            });
            Post(app, U + "Login", false, r =>
            {
                string username = r.Str("Username");
                if (username == null || !State.Users.TryGetValue(username, out var user) || user.IsDeleted || user.Password != r.Str("Password"))
                    throw new ApiException("Invalid phone number or password");
                return AuthUser(user, user.IsPhoneVerified ? IssueToken(user) : null);
            });
            // The app calls these two with the bearer client before anyone is signed in, so they stay open.
            Post(app, U + "ResendOTP", false, r =>
            {
                var user = r.NamedUser();
                if (user.IsPhoneVerified)
                    throw new ApiException("This phone number is already verified");
                State.SendOtp(user.Username, "SignUp");
                return true;
            });
            Post(app, U + "ResetPasswordResendOTP", false, r =>
            {
                var user = State.Users.GetValueOrDefault(r.Str("Username") ?? "");
                if (user == null || user.IsDeleted)
                    throw new ApiException("This phone number is not registered", 404);
                State.SendOtp(user.Username, "ResetPassword");
                return true;
            });
            Post(app, U + "VerifyOTP", false, r =>
            {
                string phone = r.Str("PhoneNumber") ?? "";
                var otp = State.OtpsSent.LastOrDefault(o => o.Username == phone && !o.IsUsed && (o.Purpose == "SignUp" || o.Purpose == "ResetPassword"));
                if (otp == null || otp.Code != r.Str("OTP") || !State.Users.TryGetValue(phone, out var user) || user.IsDeleted)
                    throw new ApiException("Invalid OTP");
                otp.IsUsed = true;
                user.IsPhoneVerified = true;
                if (otp.Purpose == "ResetPassword")
                {
                    State.PasswordResetsAllowed.Add(phone);
                    return AuthUser(user, null);
                }
                return AuthUser(user, IssueToken(user));
            });
            Post(app, U + "resetPassword", false, r =>
            {
                string username = r.Str("Username") ?? "";
                if (!State.PasswordResetsAllowed.Remove(username))
                    throw new ApiException("Please verify the OTP first");
                if (string.IsNullOrEmpty(r.Str("NewPassword")))
                    throw new ApiException("Password is required");
                State.Users[username].Password = r.Str("NewPassword");
                foreach (var token in State.Tokens.Where(t => t.Value == username).Select(t => t.Key).ToList())
                    State.Tokens.Remove(token);
                return true;
            });
            Post(app, U + "GetDocumentSubmissionStatus", true, r => new
            {
                r.User.IsPersonalDetailsSubmitted,
                IsDrivingLicenseSubmitted = ApiState.IsLicenseSubmitted(r.User),
                IsSelfieSubmitted = ApiState.IsSelfieSubmitted(r.User),
                IsIcPassportSubmitted = ApiState.IsIcSubmitted(r.User),
            });
            Post(app, U + "GetUserProfile", true, r => new
            {
                r.User.PhotoUrl,
                r.User.Name,
                r.User.DOB,
                r.User.Address,
                PhoneNumber = r.User.Username,
                r.User.Email,
                r.User.JoinedDate,
                r.User.IsVerified,
                IsActive = !r.User.IsDeleted,
                r.User.LicenseExpiryDate,
            });
            Post(app, U + "SubmitPersonalDetail", true, r =>
            {
                var u = r.User;
                if (string.IsNullOrWhiteSpace(r.Str("FirstName")) || string.IsNullOrWhiteSpace(r.Str("IcPassport")))
                    throw new ApiException("Name and IC/passport number are required");
                u.FirstName = r.Str("FirstName");
                u.LastName = r.Str("LastName");
                u.IcPassport = r.Str("IcPassport");
                u.Country = r.Str("Country");
                u.Age = r.Str("Age");
                u.Race = r.Str("Race");
                u.Gender = r.Str("Gender");
                u.DOB = r.TimeN("DOB");
                u.LicenseNumber = r.Str("LicenseNumber");
                u.LicenseExpiryDate = r.TimeN("LicenseExpiryDate");
                u.Address = FillState(new Location
                {
                    Id = State.NewId(), Address = r.Str("Address"), AddressOne = r.Str("AddressOne"), AddressTwo = r.Str("AddressTwo"),
                    CityName = r.Str("City"), StateId = r.IntN("StateId"), PostalCode = r.IntN("PostalCode"), Username = u.Username,
                });
                u.IsPersonalDetailsSubmitted = true;
                State.CheckKyc(u);
                return true;
            });
            Post(app, U + "UpdateLicenseInfo", true, r =>
            {
                if (string.IsNullOrWhiteSpace(r.Str("LicenseNumber")))
                    throw new ApiException("Licence number is required");
                r.User.LicenseNumber = r.Str("LicenseNumber");
                r.User.LicenseExpiryDate = r.Time("LicenseExpiryDate");
                return true;
            });
            Post(app, U + "SubmitKYCDocument", true, r => SaveUserDocument(r, false));
            Post(app, U + "ReSubmitKYCDocument", true, r => SaveUserDocument(r, true));
            // The app sends the address through the plain client, naming the user in the body.
            Post(app, U + "UpdateUserAddress", false, r =>
            {
                var user = r.NamedUser();
                var location = ReadLocation(r.Obj("Location")) ?? throw new ApiException("Address is required");
                location.Id = user.Address?.Id ?? State.NewId();
                location.Username = user.Username;
                user.Address = FillState(location);
                return true;
            });
            Post(app, U + "CheckLicenseExpired", true, r => r.User.LicenseExpiryDate != null && r.User.LicenseExpiryDate < DateTime.UtcNow);
            Post(app, U + "DeleteAccount", true, r =>
            {
                var u = r.User;
                if (State.Rentals.Any(x => x.IsPaid && (x.RequestStatus == 0 || x.RequestStatus == 1) && (x.RenterUsername == u.Username || CarOf(x).OwnerUsername == u.Username)))
                    throw new ApiException("You have a booking in progress. Please complete it before deleting your account.");
                u.IsDeleted = true;
                foreach (var car in State.Cars.Where(c => c.OwnerUsername == u.Username))
                {
                    car.IsRemoved = true;
                    car.RentStatus = 0;
                }
                foreach (var token in State.Tokens.Where(t => t.Value == u.Username).Select(t => t.Key).ToList())
                    State.Tokens.Remove(token);
                return true;
            });
            Post(app, U + "GetUserFavouriteCar", true, r => r.User.FavouriteCarIds.Select(id => State.Cars.First(c => c.Id == id)).Where(c => !c.IsRemoved).Select(c => CarDto(c, 0)).ToList());
            Post(app, U + "SaveFavouriteCar", true, r =>
            {
                var car = State.Cars.FirstOrDefault(c => c.Id == r.Int("CarId") && !c.IsRemoved) ?? throw new ApiException("Car not found", 404);
                if (!r.User.FavouriteCarIds.Contains(car.Id))
                    r.User.FavouriteCarIds.Add(car.Id);
                return true;
            });
            Post(app, U + "DeleteUserFavouriteCar", true, r => r.User.FavouriteCarIds.Remove(r.Int("CarId")));
            Post(app, U + "GetUserCreditBalance", true, r => new { AvailableCredit = r.User.Credit });

            Post(app, "/api/v1/notification/GetUserNotification", true, r => State.Notifications.Where(n => n.Username == r.User.Username).OrderByDescending(n => n.Id)
                .Select(n => new { n.Id, n.Title, n.Message, NotificationType = n.Type, n.CreatedAt }).ToList());
            Post(app, "/api/v1/notification/registerOneSignalAccTag", true, r =>
            {
                if (r.Str("Sub") != r.User.Username)
                    throw new ApiException("The tag does not belong to the signed-in user", 403);
                r.User.OneSignalPlayerId = r.Str("OnesignalPlayerId");
                return true;
            });
            // OneSignal's delivery to a device: the pushes it holds for the player id, one a line (id, a tab, the type).
            Get(app, "/onesignal/notifications", false, r =>
            {
                // The app polls this endpoint to get its pushes, unlike OneSignal, which sends
                // them to the device through the platform's push service. Each push is marked
                // delivered on the first fetch that returns it, so a later poll for the same
                // player never gets it again.
                var due = State.Pushes.Where(p => p.PlayerId == r.Query("player") && !p.IsDelivered).ToList();
                due.ForEach(p => p.IsDelivered = true);
                return Results.Text(string.Concat(due.Select(p => p.Id + "\t" + p.Type + "\n")));
            });
        }

        static object AuthUser(User user, string token) => new { Token = token, user.ReferralCode, ProfilePictureUrl = user.PhotoUrl, user.IsPhoneVerified };

        string IssueToken(User user)
        {
            string token = Guid.NewGuid().ToString("N");
            State.Tokens[token] = user.Username;
            return token;
        }

        Location FillState(Location location)
        {
            location.StateName = State.Seed.States.FirstOrDefault(s => s.Id == location.StateId)?.Name ?? location.StateName;
            return location;
        }

        object SaveUserDocument(Req r, bool licenceOnly)
        {
            string typeText = r.Str("UserDocumentType");
            int type = int.TryParse(typeText, out int n) ? n : Array.IndexOf(UserDocumentTypes, typeText);
            if (type < 1 || type >= UserDocumentTypes.Length || (licenceOnly && type > 2))
                throw new ApiException("Invalid document type");
            r.User.Documents[type] = State.SaveFile(r.File("Photo"));
            State.CheckKyc(r.User);
            return true;
        }
    }
}
