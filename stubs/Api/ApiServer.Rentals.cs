// Stands in for the backend's booking, trip, pick-up/return and payment endpoints (api/v1/rental, api/v1/pickupreturn, api/v1/payment).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace LorbeTra.Api
{
    public partial class ApiServer
    {
        const int PocketPayment = 4;
        static readonly int[] QrScanStatuses = { 5, 8, 13, 17 };

        void MapRentals(WebApplication app)
        {
            const string R = "/api/v1/rental/";
            Post(app, R + "AddCarRentalRequest", true, r =>
            {
                var user = r.User;
                var car = Listed(r).FirstOrDefault(c => c.Id == r.Int("CarId")) ?? throw new ApiException("This car is not available", 404);
                if (!user.IsVerified)
                    throw new ApiException("Please complete your account verification first");
                if (user.LicenseExpiryDate < DateTime.UtcNow)
                    throw new ApiException("Your driving licence has expired");
                if (State.Outstandings.Any(o => o.Username == user.Username && !o.IsPaid))
                    throw new ApiException("Please pay your outstanding bills first");
                var rental = new Rental
                {
                    Id = State.NewId(), CarId = car.Id, RenterUsername = user.Username, BookingMadeTime = DateTime.UtcNow,
                    StartTime = r.Time("StartTime"), EndTime = r.Time("EndTime"), PickupMethod = r.Int("PickupMethod"), ReturnMethod = r.Int("ReturnMethod"),
                    PricePerHour = r.Dec("PricePerHour"), RentalFee = r.Dec("RentalFee"), DeliveryFee = r.Dec("DeliveryFee"), TravelPackageFee = r.Dec("TravelPackageFee"),
                    RushCommissionRate = r.Dec("RushCommissionRate"), IsRushBooking = r.Bool("IsRushBooking"), Discount = r.Dec("Discount"), Subtotal = r.Dec("Subtotal"),
                    GrandTotal = r.Dec("GrandTotal"), Deposit = r.Dec("Deposit"), VoucherId = r.IntN("VoucherId"), PickupDeliveryFee = r.Dec("PickupDeliveryFee"),
                    ReturnDeliveryFee = r.Dec("ReturnDeliveryFee"), ReceiveLocationId = r.IntN("CustomerReceiveCarLocationId"), ReturnLocationId = r.IntN("CustomerReturnCarLocationId"),
                    ReceiveRemarks = r.Str("ReceiveRemarks"), ReturnRemarks = r.Str("ReturnRemarks"), PaymentMethod = r.Int("PaymentMethod"),
                };
                if (rental.EndTime <= rental.StartTime || rental.StartTime < DateTime.UtcNow.AddMinutes(-5))
                    throw new ApiException("Please choose a valid rental period");
                if (Bookings(car.Id, 0).Any(x => x.StartTime < rental.EndTime && rental.StartTime < x.EndTime) || car.Blocks.Any(b => b.StartTime < rental.EndTime && rental.StartTime < b.EndTime)
                    || !car.IsActiveByDay && car.TimeFrom != null && (rental.StartTime < car.TimeFrom || rental.EndTime > car.TimeTo))
                    throw new ApiException("The car is not available at the selected time");
                foreach (var (id, method) in new[] { (rental.ReceiveLocationId, rental.PickupMethod), (rental.ReturnLocationId, rental.ReturnMethod) })
                {
                    if (method == 2 && !State.Locations.Any(l => l.Id == id && l.Username == user.Username))
                        throw new ApiException("Please choose a delivery address");
                }
                RedeemedVoucher voucher = null;
                if (rental.VoucherId != null)
                {
                    voucher = State.RedeemedVouchers.FirstOrDefault(v => v.Username == user.Username && v.VoucherId == rental.VoucherId && v.UsedByRentalId == null) ?? throw new ApiException("This voucher is not in your wallet");
                    var seed = ActiveVouchers().FirstOrDefault(v => (int)v["Id"] == rental.VoucherId) ?? throw new ApiException("This voucher has expired");
                    if (rental.Subtotal < ((decimal?)seed["MinSpendValue"] ?? 0))
                        throw new ApiException("The minimum spend for this voucher is not met");
                }
                if (rental.PaymentMethod == PocketPayment && user.Credit < rental.GrandTotal)
                    throw new ApiException("Insufficient Pocket credit");
                var packages = r.Arr("VechiclePackages").OfType<JsonObject>().Sum(p => (double?)p["Kilometer"] * (int?)p["Unit"] ?? 0);
                rental.TravelPackage = packages > 0 ? $"{packages:0.#} km" : null;
                if (voucher != null)
                    voucher.UsedByRentalId = rental.Id;
                State.Rentals.Add(rental);
                if (rental.PaymentMethod == PocketPayment)
                {
                    State.WalletEntry(user, 0, rental.GrandTotal, 2);
                    rental.IsPaid = true;
                    State.BookingPaid(rental);
                }
                else
                {
                    State.Payments.Add(new Payment { Id = State.NewId(), Kind = "BOOKING", RefId = rental.Id, Username = user.Username, Amount = rental.GrandTotal, CreatedAt = DateTime.UtcNow });
                }
                return rental.Id;
            });
            Post(app, R + "OwnerResponseCarRentalRequest", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                if (CarOf(rental).OwnerUsername != r.User.Username)
                    throw new ApiException("Only the car owner can respond", 403);
                if (rental.RequestStatus != 0)
                    throw new ApiException("This booking has already been responded to");
                var renter = State.Users[rental.RenterUsername];
                switch (r.Int("CarRentalRequestStatus"))
                {
                    case 1:
                        if (State.Rentals.Any(x => x.CarId == rental.CarId && x.RequestStatus == 1 && x.StartTime < rental.EndTime && rental.StartTime < x.EndTime))
                            throw new ApiException("The car is already booked at this time");
                        rental.RequestStatus = 1;
                        SetStatus(rental, 1);
                        rental.QRCode = State.NewCode(12, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
                        rental.DeliveryOption = r.IntN("CarDeliveryOption");
                        rental.ReturnOption = r.IntN("CarReturnOption");
                        rental.HostCollectRemarks = r.Str("HostCollectRemarks");
                        rental.HostReturnRemarks = r.Str("HostReturnRemarks");
                        State.Notify(renter.Username, 7, "Booking accepted", $"Your booking of {CarOf(rental).DisplayName} is confirmed.");
                        break;
                    case 2:
                        rental.RequestStatus = 2;
                        State.WalletEntry(renter, rental.GrandTotal, 0, 3);
                        foreach (var v in State.RedeemedVouchers.Where(v => v.UsedByRentalId == rental.Id))
                            v.UsedByRentalId = null;
                        State.Notify(renter.Username, 23, "Booking rejected", $"Your booking of {CarOf(rental).DisplayName} was rejected; RM{rental.GrandTotal:0.00} is back in your Pocket.");
                        break;
                    default:
                        throw new ApiException("Invalid response");
                }
                return true;
            });
            // The app always sends status 0 here and shows every trip, so the status is not a filter.
            Post(app, R + "GetAllRenterTrip", true, r => State.Rentals.Where(x => x.IsPaid && x.RenterUsername == r.User.Username).OrderByDescending(x => x.StartTime).Select(RentalJob).ToList());
            Post(app, R + "GetCurrentCarBooking", true, r =>
            {
                var rental = State.Rentals.Where(x => x.IsPaid && x.RenterUsername == r.User.Username && (x.RequestStatus == 0 || x.RequestStatus == 1)).OrderBy(x => x.StartTime).FirstOrDefault();
                return rental == null ? null : RentalJob(rental);
            });
            Post(app, R + "GetCurrentNearbyCar", true, r => Nearby(r, r.DoubleN("CurrentLatitude") ?? 0, r.DoubleN("CurrentLongiture") ?? 0).Select(x => new
            {
                CarId = x.Car.Id,
                x.Car.CoverPhotoUrl,
                x.Car.PlateNumber,
                x.Car.DisplayName,
                Distance = $"{x.Km:0.0} km",
                HourRate = x.Car.RentalPrice ?? 0,
                CarStats(x.Car).Rating,
                DistanceInKM = Math.Round(x.Km, 2),
                x.Car.IsHourly,
                x.Car.IsDaily,
                x.Car.IsRushHourBooking,
            }).ToList());
            Post(app, R + "GetGuestTotalAcceptedBooking", true, r => State.Rentals.Count(x => x.RenterUsername == r.User.Username && x.RequestStatus == 1));
            Post(app, R + "GetExtensionPeriodOption", true, r => ExtensionOptions(RenterRental(r)).Select(o => new { o.Display, o.Price, o.ExtensionMinutes }).ToList());
            Post(app, R + "SubmitExtendRentalPeriod", true, r =>
            {
                var rental = RenterRental(r);
                var options = ExtensionOptions(rental).Where(o => o.ExtensionMinutes == r.Int("ExtensionMinute")).ToList();
                if (options.Count == 0)
                    throw new ApiException("The car is not available for this extension");
                var option = options[0];
                var extension = new Extension { Id = State.NewId(), RentalId = rental.Id, Minutes = option.ExtensionMinutes, Price = option.Price };
                if (r.Int("PaymentMethod") == PocketPayment)
                {
                    if (r.User.Credit < option.Price)
                        throw new ApiException("Insufficient Pocket credit");
                    State.WalletEntry(r.User, 0, option.Price, 2);
                    State.Extensions.Add(extension);
                    State.ApplyExtension(extension);
                }
                else
                {
                    State.Extensions.Add(extension);
                    State.Payments.Add(new Payment { Id = State.NewId(), Kind = "EXTEND", RefId = extension.Id, Username = r.User.Username, Amount = option.Price, CreatedAt = DateTime.UtcNow });
                }
                return extension.Id;
            });
            Post(app, R + "RequestDropOffMomentId", true, r => NewMoment(r, false));
            Post(app, R + "RequestDamagedMomentId", true, r => NewMoment(r, true));
            Post(app, R + "RenterDropOffAndUploadImages", true, r =>
            {
                var moment = State.PhotoMoments.FirstOrDefault(m => m.Id == r.Int("CarRentalPhotoMomentId") && m.Username == r.User.Username) ?? throw new ApiException("Photo session not found", 404);
                moment.Photos.Add(new CarPhoto { Type = PhotoType(r.Str("CarPhotoType")), Url = State.SaveFile(r.File("Photo")) });
                return true;
            });
            Post(app, R + "SubmitFuelClaim", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                State.FuelClaims.Add(new FuelClaim { RentalId = rental.Id, Litre = r.DoubleN("Litre") ?? 0, PricePerLitre = r.Dec("PricePerLitre"), TotalClaim = r.Dec("TotalClaim"), PhotoUrl = State.SaveFile(r.File("Photo")) });
                return true;
            });
            Post(app, R + "SubmitReview", true, r => AddReview(r, false));
            Post(app, R + "HostSubmitReview", true, r => AddReview(r, true));
            Post(app, R + "ConfirmRenterPickup", true, r => RenterRental(r).IsRenterPickupConfirmed = true);
            Post(app, R + "GetRentalDetails", true, r => RentalDetails(PartyRental(r, r.Int("CarRentalRequestId"))));
            Post(app, R + "GetRentalJourneyDetail", true, r => RentalDetails(PartyRental(r, r.Int("CarRentalRequestId"))));
            Post(app, R + "HostSubmitComplaint", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                if (CarOf(rental).OwnerUsername != r.User.Username)
                    throw new ApiException("Only the car owner can report", 403);
                if (string.IsNullOrWhiteSpace(r.Str("Problems")))
                    throw new ApiException("Please describe the problem");
                var complaint = new Complaint { Id = State.NewId(), RentalId = rental.Id, Username = r.User.Username, Problems = r.Str("Problems") };
                State.Complaints.Add(complaint);
                rental.IsOwnerReported = true;
                return complaint.Id;
            });
            Post(app, R + "HostSubmitComplaintPhoto", true, r =>
            {
                var complaint = State.Complaints.FirstOrDefault(c => c.Id == r.Int("ComplaintId") && c.Username == r.User.Username) ?? throw new ApiException("Report not found", 404);
                complaint.PhotoUrls.Add(State.SaveFile(r.File("Photo")));
                return true;
            });

            const string P = "/api/v1/pickupreturn/";
            Post(app, P + "GetCurrentRentalStatus", true, r => PartyRental(r, r.Int("CarRentalRequestId")).RentalStatus);
            Post(app, P + "UpdateCarRentalFullfilmentStatus", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                int status = r.Int("RentalStatus"), role = r.Int("RentalRole");
                bool isOwner = CarOf(rental).OwnerUsername == r.User.Username;
                if (!(role == 1 && !isOwner || role == 2 && isOwner))
                    throw new ApiException("You cannot update this booking in that role", 403);
                if (status < 1 || status > 19)
                    throw new ApiException("Invalid status");
                if (rental.RequestStatus != 1 && !(rental.RequestStatus == 3 && status == 15))
                    throw new ApiException("This booking is not in progress");
                if (QrScanStatuses.Contains(status) && r.Str("QRCode") != rental.QRCode)
                    throw new ApiException("Invalid QR code");
                SetStatus(rental, status);
                var car = CarOf(rental);
                if (status == 10 && car.RentStatus == 1)
                    car.RentStatus = 2;
                if (status == 15)
                    State.CompleteRental(rental);
                return true;
            });
            Post(app, P + "GetCarRequestStatusLog", true, r => PartyRental(r, r.Int("CarRentalRequestId")).StatusLog.TryGetValue(r.Int("RentalStatus"), out var at) ? new { StatusDateTime = at } : null);
            Post(app, P + "GetRentalUploadedImageAndReviewStatus", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                return new
                {
                    IsRenterDamagedPhotoCompleted = RenterDamagedDone(rental),
                    IsOwnerDamagedPhotoCompleted = OwnerDamagedDone(rental),
                    IsDasherDamagedPhotoCompleted = HasMoment(rental, 4, true),
                    IsDasherReturnDamagedPhotoCompleted = HasMoment(rental, 5, true),
                    IsRenterPickupPhotoCompleted = HasMoment(rental, 3, false),
                    rental.IsRenterReviewed,
                    rental.IsOwnerReported,
                };
            });
            Post(app, P + "UpdateRenterReviewStatus", true, r => RenterRental(r).IsRenterReviewed = r.Bool("IsReviewed"));
            Post(app, P + "GetLatestReturnMethod", true, r =>
            {
                var rental = PartyRental(r, r.Int("CarRentalRequestId"));
                return new { rental.ReturnMethod, CarReturnOption = rental.ReturnOption };
            });

            const string M = "/api/v1/payment/";
            Post(app, M + "GetPaymentGatewayCredential", true, r =>
            {
                if (r.Str("Secretkey") != State.Setting("PaymentSecretKey"))
                    throw new ApiException("Invalid secret key", 403);
                return new { r.User.Username, Secretkey = (string)null, MerchantCode = State.Setting("PaymentMerchantCode"), MerchantKey = State.Setting("PaymentMerchantKey"), API_URL = State.BaseUrl + "senangpay" };
            });
            Post(app, M + "GetUserWalletTransaction", true, r => State.WalletTransactions.Where(t => t.Username == r.User.Username).OrderByDescending(t => t.Id)
                .Select(t => new { t.Id, t.TransactAt, t.Debit, t.Credit, UserWalletTransactionType = t.Type }).ToList());
            Post(app, M + "TopupWallet", true, r =>
            {
                decimal amount = r.Dec("TopupAmount");
                if (amount <= 0)
                    throw new ApiException("Please enter an amount");
                int id = State.NewId();
                State.Payments.Add(new Payment { Id = id, Kind = "TOPUP", RefId = id, Username = r.User.Username, Amount = amount, CreatedAt = DateTime.UtcNow });
                return id;
            });
            Post(app, M + "GetOutstandingList", true, r => State.Outstandings.Where(o => o.Username == r.User.Username && !o.IsPaid).Select(o =>
            {
                var rental = State.Rentals.FirstOrDefault(x => x.Id == o.RentalId);
                var car = rental == null ? null : CarOf(rental);
                var owner = car == null ? null : State.Users[car.OwnerUsername];
                return new
                {
                    CarRentalRequestId = o.RentalId,
                    o.Amount,
                    o.Description,
                    o.CreatedAt,
                    o.PhotoUrl,
                    CarPhotoUrl = car?.CoverPhotoUrl,
                    CarDisplayName = car?.DisplayName,
                    CarPlateNumber = car?.PlateNumber,
                    RentalStartTime = rental?.StartTime ?? o.CreatedAt,
                    RentalEndTime = rental?.EndTime ?? o.CreatedAt,
                    CarOwnerName = owner?.Name,
                    CarOwnerPhotoUrl = owner?.PhotoUrl,
                    ReturnRemarks = rental?.ReturnRemarks,
                    CollectRemarks = rental?.ReceiveRemarks,
                    HostReturnRemarks = rental?.HostReturnRemarks,
                    HostCollectRemarks = rental?.HostCollectRemarks,
                    CarDeliveryAddress = rental == null ? null : Simple(DeliveryLocation(rental)),
                    CarReturnAddress = rental == null ? null : Simple(ReturnLocation(rental)),
                    PickupMethod = rental?.PickupMethod ?? 0,
                    ReturnMethod = rental?.ReturnMethod ?? 0,
                };
            }).ToList());
            Post(app, M + "PayOutstandingBill", true, r =>
            {
                var bills = State.Outstandings.Where(o => o.Username == r.User.Username && !o.IsPaid && o.PaymentId == null).ToList();
                decimal total = bills.Sum(o => o.Amount);
                if (bills.Count == 0 || r.Dec("Amount") != total)
                    throw new ApiException("The amount does not match your outstanding bills");
                var payment = new Payment { Id = State.NewId(), Kind = "OUTSTANDING", Username = r.User.Username, Amount = total, CreatedAt = DateTime.UtcNow };
                payment.RefId = payment.Id;
                State.Payments.Add(payment);
                bills.ForEach(o => o.PaymentId = payment.Id);
                if (r.Int("PaymentMethod") == PocketPayment)
                {
                    if (r.User.Credit < total)
                    {
                        bills.ForEach(o => o.PaymentId = null);
                        State.Payments.Remove(payment);
                        throw new ApiException("Insufficient Pocket credit");
                    }
                    State.WalletEntry(r.User, 0, total, 4);
                    State.MarkPaid(payment.OrderId);
                }
                return payment.Id;
            });
        }

        /// <summary>A rental the signed-in user takes part in, as renter or as the car's owner.</summary>
        Rental PartyRental(Req r, int id)
        {
            var rental = State.Rentals.FirstOrDefault(x => x.Id == id && x.IsPaid);
            return rental != null && (rental.RenterUsername == r.User.Username || CarOf(rental).OwnerUsername == r.User.Username) ? rental : throw new ApiException("Booking not found", 404);
        }

        Rental RenterRental(Req r)
        {
            var rental = PartyRental(r, r.Int("CarRentalRequestId"));
            return rental.RenterUsername == r.User.Username ? rental : throw new ApiException("Only the renter can do this", 403);
        }

        void SetStatus(Rental rental, int status)
        {
            rental.RentalStatus = status;
            rental.StatusLog[status] = DateTime.UtcNow;
        }

        bool HasMoment(Rental rental, int moment, bool damaged) => State.PhotoMoments.Any(m => m.RentalId == rental.Id && m.Moment == moment && m.IsDamaged == damaged && (damaged || m.Photos.Count > 0));

        bool RenterDamagedDone(Rental rental) => HasMoment(rental, 3, true) || rental.StatusLog.ContainsKey(10);

        bool OwnerDamagedDone(Rental rental) => HasMoment(rental, 1, true) || rental.StatusLog.ContainsKey(15);

        int NewMoment(Req r, bool damaged)
        {
            var rental = PartyRental(r, r.Int("CarRentalRequestId"));
            int moment = r.Int("RentalPhotoMoment");
            bool ownerMoment = moment == 0 || moment == 1, isOwner = CarOf(rental).OwnerUsername == r.User.Username;
            if (moment > 3 || ownerMoment != isOwner)
                throw new ApiException("You cannot take photos for this step", 403);
            if (rental.RequestStatus != 1)
                throw new ApiException("This booking is not in progress");
            var m = new PhotoMoment { Id = State.NewId(), RentalId = rental.Id, Moment = moment, IsDamaged = damaged, Mileage = r.DoubleN("Mileage"), Username = r.User.Username };
            State.PhotoMoments.Add(m);
            return m.Id;
        }

        List<(string Display, decimal Price, int ExtensionMinutes)> ExtensionOptions(Rental rental)
        {
            if (rental.RequestStatus != 1 || rental.EndTime < DateTime.UtcNow)
                throw new ApiException("This booking cannot be extended");
            var car = CarOf(rental);
            decimal rate = rental.PricePerHour > 0 ? rental.PricePerHour : car.RentalPrice ?? 0;
            var next = Bookings(car.Id, rental.Id).Select(x => x.StartTime).Concat(car.Blocks.Select(b => b.StartTime)).Where(t => t >= rental.EndTime).DefaultIfEmpty(DateTime.MaxValue).Min();
            return State.Setting("ExtensionMinutes").Split(',').Select(int.Parse).Where(m => rental.EndTime.AddMinutes(m) <= next)
                .Select(m => (m < 60 ? $"{m} mins" : m == 60 ? "1 hour" : $"{m / 60.0:0.#} hours", Math.Round(rate * m / 60m, 2), m)).ToList();
        }

        bool AddReview(Req r, bool byHost)
        {
            var rental = PartyRental(r, r.Int("CarRentalRequestId"));
            var car = CarOf(rental);
            if (byHost != (car.OwnerUsername == r.User.Username))
                throw new ApiException("You cannot review this booking", 403);
            if (rental.RequestStatus != 1 && rental.RequestStatus != 3)
                throw new ApiException("This booking cannot be reviewed");
            if (State.Reviews.Any(v => v.RentalId == rental.Id && v.IsByHost == byHost))
                throw new ApiException("You have already reviewed this booking");
            double rating = r.DoubleN("Rating") ?? 0;
            if (rating < 1 || rating > 5)
                throw new ApiException("Please give a rating from 1 to 5");
            State.Reviews.Add(new Review
            {
                RentalId = rental.Id, CarId = car.Id, Username = r.User.Username, AboutUsername = byHost ? rental.RenterUsername : car.OwnerUsername,
                IsByHost = byHost, Rating = rating, Text = r.Str("Review"), CreatedAt = DateTime.UtcNow,
            });
            rental.IsRenterReviewed |= !byHost;
            return true;
        }

        decimal PlatformFee(Rental rental)
        {
            return rental.PlatformFee ?? Math.Round((rental.RentalFee + rental.TravelPackageFee + rental.DeliveryFee + rental.ExtensionFee) * State.SettingDecimal("PlatformFeePercent") / 100m, 2);
        }

        Location DeliveryLocation(Rental rental) => rental.PickupMethod == 2 ? State.Locations.FirstOrDefault(l => l.Id == rental.ReceiveLocationId) : CarLocation(CarOf(rental));

        Location ReturnLocation(Rental rental) => rental.ReturnMethod == 2 ? State.Locations.FirstOrDefault(l => l.Id == rental.ReturnLocationId) : CarLocation(CarOf(rental));

        static object Simple(Location l) => l == null ? null : new { l.FullAddress, Latitude = l.Latitude ?? 0, Longitude = l.Longitude ?? 0 };

        static object Profile(User u) => u == null ? null : new
        {
            u.Name,
            Initial = string.Concat(u.Name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => char.ToUpperInvariant(w[0]))),
            PhoneNumber = u.Username,
            u.PhotoUrl,
        };

        static string DurationText(TimeSpan left)
        {
            if (left <= TimeSpan.Zero)
                return "0 mins";
            if (left.TotalHours < 1)
                return $"{(int)left.TotalMinutes} mins";
            return left.TotalDays >= 1 ? $"{(int)left.TotalDays} days {left.Hours} hours" : $"{(int)left.TotalHours} hours {left.Minutes} mins";
        }

        object RentalJob(Rental x)
        {
            var car = CarOf(x);
            var delivery = DeliveryLocation(x);
            var ret = ReturnLocation(x);
            return new
            {
                CarRentalRequestId = x.Id,
                CarRentalFulfillmentStatus = x.RentalStatus switch { 4 => 5, 5 or 6 => 6, 11 or 13 or 14 => 8, _ => 0 },
                x.CarId,
                CarDisplayName = car.DisplayName,
                car.PlateNumber,
                x.BookingMadeTime,
                x.StartTime,
                x.EndTime,
                DurationToEnd = DurationText(x.EndTime - DateTime.UtcNow),
                ReturnDasherProfile = (object)null,
                PickupDasherProfile = (object)null,
                RenterProfile = Profile(State.Users.GetValueOrDefault(x.RenterUsername)),
                OwnerProfile = Profile(State.Users.GetValueOrDefault(car.OwnerUsername)),
                CarRentalRequestStatus = x.RequestStatus,
                CarCurrentLocationAddress = Simple(CarLocation(car)),
                CarDeliveryAddress = Simple(delivery),
                CarDeliveryAddressRemark = delivery?.Remarks,
                CarReturnAddress = Simple(ret),
                CarReturnAddressRemark = ret?.Remarks,
                x.PickupMethod,
                x.ReturnMethod,
                car.CoverPhotoUrl,
                IsRenterDamagedPhotoCompleted = RenterDamagedDone(x),
                IsDasherDamagedPhotoCompleted = HasMoment(x, 4, true),
                IsOwnerDamagedPhotoCompleted = OwnerDamagedDone(x),
                IsRenterPickupPhotoCompleted = HasMoment(x, 3, false),
                x.IsRenterReviewed,
                x.IsOwnerReported,
                CarDeliveryOption = x.DeliveryOption,
                CarReturnOption = x.ReturnOption,
                CollectRemarks = x.ReceiveRemarks,
                x.ReturnRemarks,
                x.HostCollectRemarks,
                x.HostReturnRemarks,
                x.RentalStatus,
                x.QRCode,
                x.TravelPackage,
            };
        }

        object RentalDetails(Rental x)
        {
            var moments = State.PhotoMoments.Where(m => m.RentalId == x.Id && m.Mileage != null).ToList();
            double? start = moments.FirstOrDefault(m => m.Moment == 0 || m.Moment == 3)?.Mileage, end = moments.LastOrDefault(m => m.Moment == 1 || m.Moment == 2)?.Mileage;
            decimal platform = PlatformFee(x);
            return new
            {
                MileageTravelled = start != null && end != null ? Math.Max(0, end.Value - start.Value) : 0,
                GrandTotal = x.GrandTotal + x.ExtensionFee,
                OwnerEarning = x.RentalFee + x.TravelPackageFee + x.DeliveryFee + x.ExtensionFee - platform,
                EntryFee = x.RentalFee,
                PlatformFees = (decimal?)platform,
                TravelFee = x.TravelPackageFee,
                x.DeliveryFee,
                TimeExtensionFee = x.ExtensionFee,
                SCDW = 0m,
                LateReturnPenalty = 0m,
                ExcessTravelMileage = 0m,
                IsReviewMade = x.IsRenterReviewed,
            };
        }
    }
}
