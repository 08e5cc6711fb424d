// Stands in for the backend's database: everything the API stand-in stores, in memory, plus the seeded reference data.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace LorbeTra.Api
{
    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string ReferralCode { get; set; }
        public string IntroducerCode { get; set; }
        public bool IsPhoneVerified { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime JoinedDate { get; set; }
        public bool IsPersonalDetailsSubmitted { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string IcPassport { get; set; }
        public string Race { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Country { get; set; }
        public DateTime? DOB { get; set; }
        public string LicenseNumber { get; set; }
        public DateTime? LicenseExpiryDate { get; set; }
        public Location Address { get; set; }
        public Dictionary<int, string> Documents { get; } = new Dictionary<int, string>();
        public bool IsVerified { get; set; }
        public decimal Credit { get; set; }
        public string OneSignalPlayerId { get; set; }
        public List<int> FavouriteCarIds { get; } = new List<int>();
        public string Name => string.Join(" ", new[] { FirstName, LastName }.Where(x => !string.IsNullOrEmpty(x)));
        public string PhotoUrl => Documents.TryGetValue(7, out var url) ? url : null;
    }

    /// <summary>An address as LocationDTO carries it; Username is the user who saved it.</summary>
    public class Location
    {
        public int Id { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string AddressOne { get; set; }
        public string AddressTwo { get; set; }
        public int? CityId { get; set; }
        public string CityName { get; set; }
        public int? PostalCode { get; set; }
        public string Remarks { get; set; }
        public int? StateId { get; set; }
        public string StateName { get; set; }
        public string PhotoUrl { get; set; }
        [JsonIgnore]
        public string Username { get; set; }

        [JsonIgnore]
        public string FullAddress => string.Join(", ", new[] { Address, PostalCode?.ToString(), CityName, StateName }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
    }

    public class CarPhoto
    {
        public int Type { get; set; }
        public string Url { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? ExpiredDate { get; set; }
    }

    public class Block
    {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class Car
    {
        public int Id { get; set; }
        public string OwnerUsername { get; set; }
        public int ModelId { get; set; }
        public string BrandName { get; set; }
        public string ModelName { get; set; }
        public int Year { get; set; }
        public string PlateNumber { get; set; }
        public string Description { get; set; }
        public int PetroType { get; set; }
        public int WheelDriveType { get; set; }
        public int SeaterType { get; set; }
        public int Transmission { get; set; }
        public int BodyType { get; set; }
        public DateTime RoadTaxExpiredAt { get; set; }
        public DateTime InsuranceExpiredAt { get; set; }
        public double? CurrentMileage { get; set; }
        public decimal SumInsured { get; set; }
        public int InsuranceProvider { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
        public List<string> Specs { get; set; } = new List<string>();
        /// <summary>CarReviewStatus: 0 Pending, 1 Approved, 2 Rejected.</summary>
        public int ReviewStatus { get; set; }
        public DateTime? ApprovedAt { get; set; }
        /// <summary>CarRentStatus: 0 NotAvailable, 1 AvailableToRent, 2 Renting.</summary>
        public int RentStatus { get; set; }
        public decimal? RentalPrice { get; set; }
        public bool IsOTPVerified { get; set; }
        public string RejectReason { get; set; }
        public List<CarPhoto> Photos { get; } = new List<CarPhoto>();
        public List<CarPhoto> Documents { get; } = new List<CarPhoto>();
        public int? LocationId { get; set; }
        public bool IsSelfDeliverEnabled { get; set; }
        public bool IsActiveByDay { get; set; }
        public List<int> DayOfWeeks { get; set; } = new List<int>();
        public DateTime? RecurringTimeFrom { get; set; }
        public DateTime? RecurringTimeTo { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public DateTime? TimeFrom { get; set; }
        public DateTime? TimeTo { get; set; }
        public List<Block> Blocks { get; } = new List<Block>();
        public bool IsRemoved { get; set; }
        public string DisplayName => $"{BrandName} {ModelName} {Year}".Trim();
        public string CoverPhotoUrl => (Photos.FirstOrDefault(p => p.Type == 12) ?? Photos.FirstOrDefault())?.Url;
    }

    public class PhotoMoment
    {
        public int Id { get; set; }
        public int RentalId { get; set; }
        /// <summary>RentalPhotoMoment: 0 OwnerDropoff, 1 OwnerPickup, 2 RenterDropoff, 3 RenterPickup.</summary>
        public int Moment { get; set; }
        public bool IsDamaged { get; set; }
        public double? Mileage { get; set; }
        public string Username { get; set; }
        public List<CarPhoto> Photos { get; } = new List<CarPhoto>();
    }

    public class Rental
    {
        public int Id { get; set; }
        public int CarId { get; set; }
        public string RenterUsername { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime BookingMadeTime { get; set; }
        public int PickupMethod { get; set; }
        public int ReturnMethod { get; set; }
        public decimal PricePerHour { get; set; }
        public decimal RentalFee { get; set; }
        public decimal DeliveryFee { get; set; }
        public decimal TravelPackageFee { get; set; }
        public bool IsRushBooking { get; set; }
        public decimal RushCommissionRate { get; set; }
        public decimal Discount { get; set; }
        public decimal Subtotal { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal Deposit { get; set; }
        public int? VoucherId { get; set; }
        public decimal PickupDeliveryFee { get; set; }
        public decimal ReturnDeliveryFee { get; set; }
        public int? ReceiveLocationId { get; set; }
        public int? ReturnLocationId { get; set; }
        public string ReceiveRemarks { get; set; }
        public string ReturnRemarks { get; set; }
        public int PaymentMethod { get; set; }
        public string TravelPackage { get; set; }
        public bool IsPaid { get; set; }
        /// <summary>CarRentalRequestStatus: 0 Pending, 1 Accepted, 2 Rejected, 3 Completed.</summary>
        public int RequestStatus { get; set; }
        /// <summary>RentalStatus (0 until the owner accepts, then New = 1 and onwards).</summary>
        public int RentalStatus { get; set; }
        public Dictionary<int, DateTime> StatusLog { get; } = new Dictionary<int, DateTime>();
        public string QRCode { get; set; }
        public int? DeliveryOption { get; set; }
        public int? ReturnOption { get; set; }
        public string HostCollectRemarks { get; set; }
        public string HostReturnRemarks { get; set; }
        public bool IsRenterReviewed { get; set; }
        public bool IsOwnerReported { get; set; }
        public bool IsRenterPickupConfirmed { get; set; }
        public decimal ExtensionFee { get; set; }
        public decimal? PlatformFee { get; set; }
        public decimal OwnerEarning { get; set; }
    }

    public class Review
    {
        public int RentalId { get; set; }
        public int CarId { get; set; }
        public string Username { get; set; }
        public string AboutUsername { get; set; }
        public bool IsByHost { get; set; }
        public double Rating { get; set; }
        public string Text { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class Complaint
    {
        public int Id { get; set; }
        public int RentalId { get; set; }
        public string Username { get; set; }
        public string Problems { get; set; }
        public List<string> PhotoUrls { get; } = new List<string>();
    }

    public class FuelClaim
    {
        public int RentalId { get; set; }
        public double Litre { get; set; }
        public decimal PricePerLitre { get; set; }
        public decimal TotalClaim { get; set; }
        public string PhotoUrl { get; set; }
    }

    public class Extension
    {
        public int Id { get; set; }
        public int RentalId { get; set; }
        public int Minutes { get; set; }
        public decimal Price { get; set; }
        public bool IsApplied { get; set; }
    }

    /// <summary>A payment through the gateway; its order id is Kind@RefId as the app builds it.</summary>
    public class Payment
    {
        public int Id { get; set; }
        public string Kind { get; set; }
        public int RefId { get; set; }
        public string Username { get; set; }
        public decimal Amount { get; set; }
        public bool IsPaid { get; set; }
        public bool IsCheckoutOpened { get; set; }
        public DateTime CreatedAt { get; set; }
        public string OrderId => Kind + "@" + RefId;
    }

    public class WalletTransaction
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public DateTime TransactAt { get; set; }
        /// <summary>In owner transactions the app reads Debit as money in (an earning) and Credit as money out (a withdrawal).</summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        /// <summary>UserWalletTransactionType, or CarOwnerWalletTransactionType for owner transactions.</summary>
        public int Type { get; set; }
        /// <summary>TransactionStatus: 0 Pending, 1 Rejected, 2 Successful (owner transactions).</summary>
        public int Status { get; set; } = 2;
        public int? WithdrawalRequestId { get; set; }
        public int? RentalId { get; set; }
    }

    public class WithdrawalInfo
    {
        public int Id { get; set; }
        [JsonIgnore]
        public string Username { get; set; }
        public string BeneficiaryName { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public string PhotoUrl { get; set; }
        public bool? IsVerified { get; set; }
    }

    public class WithdrawalRequest
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public decimal Amount { get; set; }
        public int WithdrawalInfoId { get; set; }
        public bool IsProcessed { get; set; }
        public DateTime? ProcessedAt { get; set; }
        public int Status { get; set; }
    }

    public class Outstanding
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public int RentalId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public string PhotoUrl { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool IsPaid { get; set; }
        public int? PaymentId { get; set; }
    }

    public class Notification
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int Type { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>A push that OneSignal holds for a device (by its player id) until the device takes it.</summary>
    public class Push
    {
        public int Id { get; set; }
        public string PlayerId { get; set; }
        public string Type { get; set; }
        public bool IsDelivered { get; set; }
    }

    public class Otp
    {
        public string Username { get; set; }
        /// <summary>"SignUp", "ResetPassword" or "Car:{id}".</summary>
        public string Purpose { get; set; }
        public string Code { get; set; }
        public DateTime SentAt { get; set; }
        public bool IsUsed { get; set; }
    }

    public class RedeemedVoucher
    {
        public string Username { get; set; }
        public int VoucherId { get; set; }
        public int? UsedByRentalId { get; set; }
    }

    public class Region
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Setting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>The seed file: reference data kept as the JSON it is served as, except what the logic reads.</summary>
    public class Seed
    {
        public List<Region> States { get; set; } = new List<Region>();
        public JsonArray Brands { get; set; } = new JsonArray();
        public JsonArray Specs { get; set; } = new JsonArray();
        public List<Location> Airports { get; set; } = new List<Location>();
        public JsonArray FuelPackages { get; set; } = new JsonArray();
        public List<Setting> Settings { get; set; } = new List<Setting>();
        public JsonArray Vouchers { get; set; } = new JsonArray();
        public JsonArray Announcements { get; set; } = new JsonArray();
        /// <summary>The names of the notification types, by number, as a push's "type" carries them.</summary>
        public List<string> NotificationTypes { get; set; } = new List<string>();
    }

    public class ApiState
    {
        readonly Random _random = new Random();
        int _nextId = 1;

        public ApiState(Seed seed)
        {
            Seed = seed;
        }

        public Seed Seed { get; }
        /// <summary>The server's own address ("http://127.0.0.1:port/"), used in the URLs it hands out.</summary>
        public string BaseUrl { get; internal set; } = "http://127.0.0.1/";
        public TextWriter Log { get; internal set; } = TextWriter.Null;

        public Dictionary<string, User> Users { get; } = new Dictionary<string, User>();
        public Dictionary<string, string> Tokens { get; } = new Dictionary<string, string>();
        public List<Otp> OtpsSent { get; } = new List<Otp>();
        public HashSet<string> PasswordResetsAllowed { get; } = new HashSet<string>();
        public List<Location> Locations { get; } = new List<Location>();
        public List<Car> Cars { get; } = new List<Car>();
        public List<Rental> Rentals { get; } = new List<Rental>();
        public List<PhotoMoment> PhotoMoments { get; } = new List<PhotoMoment>();
        public List<Review> Reviews { get; } = new List<Review>();
        public List<Complaint> Complaints { get; } = new List<Complaint>();
        public List<FuelClaim> FuelClaims { get; } = new List<FuelClaim>();
        public List<Extension> Extensions { get; } = new List<Extension>();
        public List<Payment> Payments { get; } = new List<Payment>();
        public List<WalletTransaction> WalletTransactions { get; } = new List<WalletTransaction>();
        public List<WalletTransaction> OwnerTransactions { get; } = new List<WalletTransaction>();
        public List<WithdrawalInfo> WithdrawalInfos { get; } = new List<WithdrawalInfo>();
        public List<WithdrawalRequest> WithdrawalRequests { get; } = new List<WithdrawalRequest>();
        public List<Outstanding> Outstandings { get; } = new List<Outstanding>();
        public List<Notification> Notifications { get; } = new List<Notification>();
        public List<Push> Pushes { get; } = new List<Push>();
        public List<RedeemedVoucher> RedeemedVouchers { get; } = new List<RedeemedVoucher>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        public static ApiState LoadSeed()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "seed.json");
            if (!File.Exists(path))
                path = Path.Combine(Path.GetDirectoryName(typeof(ApiState).Assembly.Location), "seed.json");
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, PropertyNameCaseInsensitive = true };
            return new ApiState(JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), options));
        }

        public string Setting(string key) => Seed.Settings.FirstOrDefault(s => s.Key == key)?.Value;

        public decimal SettingDecimal(string key) => decimal.Parse(Setting(key) ?? "0", System.Globalization.CultureInfo.InvariantCulture);

        internal int NewId() => _nextId++;

        internal string NewCode(int length, string alphabet = "0123456789")
        {
            return new string(Enumerable.Range(0, length).Select(_ => alphabet[_random.Next(alphabet.Length)]).ToArray());
        }

        internal string SaveFile(byte[] data, string extension = ".jpg")
        {
            string name = Guid.NewGuid().ToString("N") + extension;
            Files[name] = data;
            return BaseUrl + "files/" + name;
        }

        /// <summary>Sends an OTP the way this stand-in sends SMS: into its log and its state.</summary>
        internal Otp SendOtp(string username, string purpose)
        {
            foreach (var old in OtpsSent.Where(o => o.Username == username && o.Purpose == purpose))
                old.IsUsed = true;
            var otp = new Otp { Username = username, Purpose = purpose, Code = NewCode(4), SentAt = DateTime.UtcNow };
            OtpsSent.Add(otp);
            Log.WriteLine($"OTP for {username} ({purpose}): {otp.Code}");
            return otp;
        }

        /// <summary>The code last sent to a user for a purpose, for tests that act as the user reading the SMS.</summary>
        public string LastOtp(string username, string purpose = "SignUp")
        {
            return OtpsSent.LastOrDefault(o => o.Username == username && o.Purpose == purpose)?.Code;
        }

        internal void Notify(string username, int type, string title, string message)
        {
            var notification = new Notification { Id = NewId(), Username = username, Type = type, Title = title, Message = message, CreatedAt = DateTime.UtcNow };
            Notifications.Add(notification);
            // The backend pushes it through OneSignal to the device that registered for the user.
            if (Users.TryGetValue(username, out var user) && user.OneSignalPlayerId != null)
                Pushes.Add(new Push { Id = notification.Id, PlayerId = user.OneSignalPlayerId, Type = Seed.NotificationTypes.ElementAtOrDefault(type) });
        }

        internal void WalletEntry(User user, decimal credit, decimal debit, int type)
        {
            user.Credit += credit - debit;
            WalletTransactions.Add(new WalletTransaction { Id = NewId(), Username = user.Username, TransactAt = DateTime.UtcNow, Credit = credit, Debit = debit, Type = type });
        }

        /// <summary>What the gateway reports back once a payer has paid: only a test calls this, the stand-in never does.</summary>
        public bool MarkPaid(string orderId)
        {
            lock (this)
                return Pay(orderId);
        }

        bool Pay(string orderId)
        {
            var payment = Payments.FirstOrDefault(p => p.OrderId == orderId);
            if (payment == null || payment.IsPaid)
                return false;
            payment.IsPaid = true;
            var user = Users[payment.Username];
            switch (payment.Kind)
            {
                case "TOPUP":
                    WalletEntry(user, payment.Amount, 0, 1);
                    Notify(user.Username, 11, "Top up successful", $"RM{payment.Amount:0.00} has been added to your Pocket.");
                    break;
                case "BOOKING":
                    var rental = Rentals.First(r => r.Id == payment.RefId);
                    rental.IsPaid = true;
                    BookingPaid(rental);
                    break;
                case "OUTSTANDING":
                    foreach (var bill in Outstandings.Where(o => o.PaymentId == payment.Id))
                        bill.IsPaid = true;
                    Notify(user.Username, 26, "Payment received", $"Your payment of RM{payment.Amount:0.00} has been received.");
                    break;
                case "EXTEND":
                    ApplyExtension(Extensions.First(e => e.Id == payment.RefId));
                    break;
            }
            return true;
        }

        /// <summary>A charge the back office raises against a renter (a penalty, a claim, a late return).</summary>
        public Outstanding AddOutstanding(string username, int rentalId, decimal amount, string description)
        {
            lock (this)
                return AddBill(username, rentalId, amount, description);
        }

        Outstanding AddBill(string username, int rentalId, decimal amount, string description)
        {
            var bill = new Outstanding { Id = NewId(), Username = username, RentalId = rentalId, Amount = amount, Description = description, CreatedAt = DateTime.UtcNow };
            Outstandings.Add(bill);
            Notify(username, 27, "New charge", description);
            return bill;
        }

        internal void BookingPaid(Rental rental)
        {
            var car = Cars.First(c => c.Id == rental.CarId);
            Notify(car.OwnerUsername, 1, "New booking request", $"{car.DisplayName} is requested from {rental.StartTime:yyyy-MM-dd HH:mm} UTC.");
        }

        internal void ApplyExtension(Extension extension)
        {
            var rental = Rentals.First(r => r.Id == extension.RentalId);
            extension.IsApplied = true;
            rental.EndTime = rental.EndTime.AddMinutes(extension.Minutes);
            rental.ExtensionFee += extension.Price;
            Notify(rental.RenterUsername, 29, "Rental extended", $"Your rental now ends at {rental.EndTime:yyyy-MM-dd HH:mm} UTC.");
        }

        /// <summary>KYC is checked by the back office; this stand-in approves a complete submission.</summary>
        internal void CheckKyc(User user)
        {
            bool complete = user.IsPersonalDetailsSubmitted && IsIcSubmitted(user) && IsLicenseSubmitted(user) && IsSelfieSubmitted(user);
            if (complete && !user.IsVerified)
                Notify(user.Username, 18, "Account verified", "Your documents have been approved.");
            user.IsVerified = complete;
        }

        internal static bool IsIcSubmitted(User u) => u.Documents.ContainsKey(3);
        internal static bool IsLicenseSubmitted(User u) => u.Documents.ContainsKey(1) && u.Documents.ContainsKey(2);
        internal static bool IsSelfieSubmitted(User u) => u.Documents.ContainsKey(5) || u.Documents.ContainsKey(6) || u.Documents.ContainsKey(7);

        /// <summary>Car listings are reviewed by the back office; this stand-in approves a complete one.</summary>
        internal void CheckCarApproval(Car car)
        {
            bool complete = new[] { 1, 2, 3 }.All(t => car.Documents.Any(d => d.Type == t)) && car.Photos.Count > 0 && car.IsOTPVerified;
            if (complete && car.ReviewStatus != 1)
            {
                car.ReviewStatus = 1;
                car.ApprovedAt = DateTime.UtcNow;
                Notify(car.OwnerUsername, 2, "Car approved", $"{car.DisplayName} ({car.PlateNumber}) is approved.");
            }
        }

        /// <summary>Bank accounts are checked by the back office; this stand-in approves a complete one.</summary>
        internal void CheckBankAccount(WithdrawalInfo info)
        {
            bool complete = new[] { info.BeneficiaryName, info.BankName, info.AccountNumber, info.PhotoUrl }.All(x => !string.IsNullOrWhiteSpace(x));
            info.IsVerified = complete ? true : null;
            if (complete)
                Notify(info.Username, 32, "Bank account approved", $"{info.BankName} {info.AccountNumber} is approved.");
        }

        /// <summary>Ends a rental: earnings to the owner, deposit back to the renter, car free again.</summary>
        internal void CompleteRental(Rental rental)
        {
            if (rental.RequestStatus == 3)
                return;
            var car = Cars.First(c => c.Id == rental.CarId);
            rental.RequestStatus = 3;
            decimal earnable = rental.RentalFee + rental.TravelPackageFee + rental.DeliveryFee + rental.ExtensionFee;
            rental.PlatformFee = Math.Round(earnable * SettingDecimal("PlatformFeePercent") / 100m, 2);
            rental.OwnerEarning = earnable - rental.PlatformFee.Value;
            OwnerTransactions.Add(new WalletTransaction { Id = NewId(), Username = car.OwnerUsername, TransactAt = DateTime.UtcNow, Debit = rental.OwnerEarning, Type = 1, RentalId = rental.Id });
            Notify(car.OwnerUsername, 25, "Earning credited", $"RM{rental.OwnerEarning:0.00} from {car.DisplayName} has been credited.");
            if (rental.Deposit > 0 && Users.TryGetValue(rental.RenterUsername, out var renter))
            {
                WalletEntry(renter, rental.Deposit, 0, 6);
                Notify(renter.Username, 24, "Deposit refunded", $"RM{rental.Deposit:0.00} has been returned to your Pocket.");
            }
            if (car.RentStatus == 2)
                car.RentStatus = 1;
        }

        public decimal OwnerBalance(string username)
        {
            return OwnerTransactions.Where(t => t.Username == username && t.Status != 1).Sum(t => t.Debit - t.Credit);
        }
    }
}
