// Stands in for the backend's car search (api/v1/car) and car-owner endpoints (api/v1/carowner): listing, documents, OTP, availability, addresses, price, earnings and cash-out.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace LorbeTra.Api
{
    public partial class ApiServer
    {
        static readonly string[] CarPhotoTypes = { null, "ExteriorFront", "ExteriorRear", "ExteriorLeft", "ExteriorRight", "InteriorDriver", "InteriorRear", "Optional", "Dashboard", "InstrumentPanel", "Fuel", "Boot", "CoverPhoto", "ExteriorFrontRightOptional", "ExteriorFrontLeftOptional", "ExteriorBackRightOptional", "ExteriorBackLeftOptional", "Damaged", "Meter", "Windscreen" };

        void MapCars(WebApplication app)
        {
            const string C = "/api/v1/car/";
            // Searching and viewing cars is open to signed-out visitors: the app asks with or without a token.
            Get(app, C + "GetAllStatesCarNumber", false, r => State.Seed.States.Select(s => new { NumberOfCars = Listed(r).Count(c => CarLocation(c).StateId == s.Id), StateId = s.Id, StateName = s.Name }).ToList());
            Post(app, C + "GetAvailableCar", false, r => Listed(r).Select(c => CarDto(c, 0)).ToList());
            Post(app, C + "GetAvailableCarByTag", false, r =>
            {
                string tag = StripPrefix(r.Str("Tag"), "tag:");
                return Listed(r).Where(c => c.Specs.Any(s => string.Equals(s, tag, StringComparison.OrdinalIgnoreCase))).Select(c => CarDto(c, 0)).ToList();
            });
            Post(app, C + "GetCarByAirportTag", false, r =>
            {
                string name = StripPrefix(r.Str("Tag"), "airport:");
                var airport = State.Seed.Airports.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
                return airport == null ? new List<object>() : Nearby(r, airport.Latitude ?? 0, airport.Longitude ?? 0).Select(x => CarDto(x.Car, x.Km)).ToList();
            });
            Get(app, C + "GetCarByState", false, r => Listed(r).Where(c => CarLocation(c).StateId == r.QueryInt("stateId")).Select(c => CarDto(c, 0)).ToList());
            Post(app, C + "GetNearbyCarByLocation", false, r => Nearby(r, r.DoubleN("Latitude") ?? 0, r.DoubleN("Longitude") ?? 0).Select(x => CarDto(x.Car, x.Km)).ToList());
            Get(app, C + "GetCarDetail", false, r =>
            {
                var car = State.Cars.FirstOrDefault(c => c.Id == r.QueryInt("carId") && !c.IsRemoved && c.ReviewStatus == 1) ?? throw new ApiException("Car not found", 404);
                var owner = State.Users[car.OwnerUsername];
                var location = CarLocation(car);
                var ownerRequests = State.Rentals.Where(x => x.IsPaid && x.RequestStatus != 0 && CarOf(x).OwnerUsername == owner.Username).ToList();
                var stats = CarStats(car);
                return new
                {
                    car.CoverPhotoUrl,
                    car.PlateNumber,
                    car.DisplayName,
                    CurrentLocation = location?.FullAddress,
                    HourRate = car.RentalPrice ?? 0,
                    stats.TotalRent,
                    stats.Rating,
                    OwnerInitialName = InitialName(owner),
                    OwnerImageUrl = owner.PhotoUrl,
                    AcceptanceRate = ownerRequests.Count == 0 ? 100.0 : Math.Round(100.0 * ownerRequests.Count(x => x.RequestStatus == 1 || x.RequestStatus == 3) / ownerRequests.Count, 1),
                    car.Description,
                    Latitude = location?.Latitude ?? 0,
                    Longitude = location?.Longitude ?? 0,
                    IsSelfDeliverOptionEnabled = car.IsSelfDeliverEnabled,
                    car.IsHourly,
                    car.IsDaily,
                    car.IsRushHourBooking,
                    car.PetroType,
                    car.WheelDriveType,
                    car.SeaterType,
                    car.Transmission,
                    Reviews = State.Reviews.Where(v => v.CarId == car.Id && !v.IsByHost).OrderByDescending(v => v.CreatedAt).Select(ReviewDto).ToList(),
                    car.Specs,
                    Photos = car.Photos.Select(p => new { p.Url, CarPhotoType = p.Type }).ToList(),
                };
            });
            Get(app, C + "GetCarPhoto", false, r => (State.Cars.FirstOrDefault(c => c.Id == r.QueryInt("carId") && !c.IsRemoved) ?? throw new ApiException("Car not found", 404)).Photos.Select(p => new { p.Url, CarPhotoType = p.Type }).ToList());
            Get(app, C + "GetSelfDeliverOption", true, r => CarOf(PartyRental(r, r.QueryInt("carRentalRequestId"))).IsSelfDeliverEnabled);
            Get(app, C + "GetVehicleFuelPackage", false, r => State.Seed.FuelPackages);
            Post(app, C + "GetCarBookedTime", true, r => Bookings(r.Int("CarId"), 0).Select(x => new { StartDateTime = x.StartTime, EndDateTime = x.EndTime }).ToList());
            Get(app, C + "GetGuestProfileReview", true, r =>
            {
                var rental = PartyRental(r, r.QueryInt("carRentalRequestId"));
                var guest = State.Users[rental.RenterUsername];
                var reviews = State.Reviews.Where(v => v.IsByHost && v.AboutUsername == guest.Username).ToList();
                return new
                {
                    CarRentalRequestId = rental.Id,
                    GuestInitialName = InitialName(guest),
                    GuestImageUrl = guest.PhotoUrl,
                    guest.IcPassport,
                    TotalRent = State.Rentals.Count(x => x.RenterUsername == guest.Username && x.RequestStatus == 3),
                    Rating = reviews.Count == 0 ? 0 : Math.Round(reviews.Average(v => v.Rating), 1),
                    Reviews = reviews.OrderByDescending(v => v.CreatedAt).Select(ReviewDto).ToList(),
                };
            });
            // The app takes this as the platform's percentage of the owner's fees.
            Get(app, C + "GetCarPlatformFees", true, r => PartyRental(r, r.QueryInt("CarRentalRequestId")) == null ? null : (decimal?)State.SettingDecimal("PlatformFeePercent"));

            const string O = "/api/v1/carowner/";
            Post(app, O + "GetOwnerCars", true, r => State.Cars.Where(c => c.OwnerUsername == r.User.Username && !c.IsRemoved).Select(OwnerCarDto).ToList());
            Post(app, O + "AddNewCar", true, r =>
            {
                int modelId = r.Int("ModelId");
                var brand = State.Seed.Brands.OfType<JsonObject>().FirstOrDefault(b => b["Models"].AsArray().Any(m => (int)m["Id"] == modelId)) ?? throw new ApiException("Invalid car model");
                string plate = (r.Str("PlateNumber") ?? "").Replace(" ", "").ToUpperInvariant();
                if (plate.Length == 0)
                    throw new ApiException("Plate number is required");
                var car = State.Cars.FirstOrDefault(c => !c.IsRemoved && c.PlateNumber.Replace(" ", "") == plate);
                if (car != null && car.OwnerUsername != r.User.Username)
                    throw new ApiException("This plate number is already registered");
                if (car == null)
                {
                    car = new Car { Id = State.NewId(), OwnerUsername = r.User.Username };
                    State.Cars.Add(car);
                }
                car.ModelId = modelId;
                car.BrandName = (string)brand["BrandName"];
                car.ModelName = (string)brand["Models"].AsArray().First(m => (int)m["Id"] == modelId)["Name"];
                car.Year = r.Int("Year");
                car.PlateNumber = r.Str("PlateNumber").Trim().ToUpperInvariant();
                car.Description = r.Str("Description");
                car.PetroType = r.Int("PetroType");
                car.WheelDriveType = r.Int("WheelDriveType");
                car.SeaterType = r.Int("SeaterType");
                car.Transmission = r.Int("Transmission");
                car.BodyType = r.Int("CarBodyTypeEnum");
                car.RoadTaxExpiredAt = r.TimeN("RoadTaxExpiredAt") ?? default;
                car.InsuranceExpiredAt = r.TimeN("InsuranceExpiredAt") ?? default;
                car.CurrentMileage = r.DoubleN("CurrentMileage");
                car.SumInsured = r.Dec("SumInsuredValue");
                car.InsuranceProvider = r.Int("InsuranceProvider");
                car.IsHourly = r.Bool("IsHourly");
                car.IsDaily = r.Bool("IsDaily");
                car.IsRushHourBooking = r.Bool("IsRushHourBooking");
                var specIds = r.Arr("CarSpecIds").Select(x => (int)x).ToList();
                car.Specs = State.Seed.Specs.OfType<JsonObject>().Where(s => specIds.Contains((int)s["Id"])).Select(s => (string)s["Name"])
                    .Concat(r.Arr("CarSpecNames").Select(x => (string)x)).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
                State.CheckCarApproval(car);
                return car.Id;
            });
            Post(app, O + "UploadCarDocument", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                int type = r.Int("CarDocumentType");
                if (type < 1 || type > 3)
                    throw new ApiException("Invalid document type");
                car.Documents.RemoveAll(d => d.Type == type);
                car.Documents.Add(new CarPhoto { Type = type, Url = State.SaveFile(r.File("Photo")), DocumentDate = r.TimeN("DocumentDate"), ExpiredDate = r.TimeN("ExpiredDate") });
                State.CheckCarApproval(car);
                return true;
            });
            Post(app, O + "UploadCarPhoto", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                int type = PhotoType(r.Str("CarPhotoType"));
                car.Photos.RemoveAll(p => p.Type == type);
                car.Photos.Add(new CarPhoto { Type = type, Url = State.SaveFile(r.File("Photo")) });
                State.CheckCarApproval(car);
                return true;
            });
            Post(app, O + "UpdateCarReviewStatus", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                if (r.Int("ReviewStatus") != 0)
                    throw new ApiException("Only the review team can approve or reject a car", 403);
                if (car.ReviewStatus == 2)
                    car.ReviewStatus = 0;
                State.CheckCarApproval(car);
                return true;
            });
            Post(app, O + "GetCarOTP", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                State.SendOtp(r.User.Username, "Car:" + car.Id);
                return true;
            });
            // The app sends the car OTP through the plain client, naming the owner in the body.
            Post(app, O + "VerifyCarOTP", false, r =>
            {
                var user = r.NamedUser();
                var car = State.Cars.FirstOrDefault(c => c.Id == r.Int("CarId") && c.OwnerUsername == user.Username && !c.IsRemoved) ?? throw new ApiException("Car not found", 404);
                var otp = State.OtpsSent.LastOrDefault(o => o.Username == user.Username && o.Purpose == "Car:" + car.Id && !o.IsUsed);
                if (otp == null || otp.Code != r.Str("OTP"))
                    throw new ApiException("Invalid OTP");
                otp.IsUsed = true;
                car.IsOTPVerified = true;
                State.CheckCarApproval(car);
                return true;
            });
            Post(app, O + "ActiveCarStatus", true, r => SetRentStatus(OwnCar(r, r.Int("CarId")), 1));
            Post(app, O + "UpdateCarRentStatus", true, r => SetRentStatus(OwnCar(r, r.Int("CarId")), r.Int("CarRentStatus")));
            Post(app, O + "UpdateCarBookingSetting", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                car.IsDaily = r.Bool("IsDaily");
                car.IsRushHourBooking = r.Bool("IsRushHourBooking");
                return true;
            });
            Post(app, O + "UpdateCarRentalAvailability", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                var location = State.Locations.FirstOrDefault(l => l.Id == r.Int("LocationId") && l.Username == r.User.Username) ?? throw new ApiException("Please choose a pickup address");
                car.LocationId = location.Id;
                car.IsSelfDeliverEnabled = r.Bool("IsSelfDeliverEnabled");
                car.IsActiveByDay = r.Bool("IsActiveByDay");
                if (car.IsActiveByDay)
                {
                    var days = r.Arr("CarAvailabilityDayOfWeekList").OfType<JsonObject>().ToList();
                    if (days.Count == 0)
                        throw new ApiException("Please choose at least one day");
                    car.DayOfWeeks = days.Select(d => (int)d["DayOfWeek"]).Distinct().ToList();
                    car.RecurringTimeFrom = ParseTime(days[0]["StartTime"]?.ToString());
                    car.RecurringTimeTo = ParseTime(days[0]["EndTime"]?.ToString());
                    car.DateFrom = car.DateTo = car.TimeFrom = car.TimeTo = null;
                }
                else
                {
                    car.DateFrom = r.Time("AvailableStartDate");
                    car.DateTo = r.Time("AvailableEndDate");
                    car.TimeFrom = r.TimeN("AvailableStartTime") ?? car.DateFrom;
                    car.TimeTo = r.TimeN("AvailableEndTime") ?? car.DateTo;
                    if (car.TimeTo <= car.TimeFrom)
                        throw new ApiException("The end must be after the start");
                    car.DayOfWeeks = new List<int>();
                    car.RecurringTimeFrom = car.RecurringTimeTo = null;
                }
                return true;
            });
            Post(app, O + "UpdateCarRentalBlockDate", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                var block = new Block { Id = State.NewId(), StartDate = r.Time("BlockStartDate"), EndDate = r.Time("BlockEndDate"), StartTime = r.Time("BlockStartTime"), EndTime = r.Time("BlockEndTime") };
                if (block.EndTime <= block.StartTime)
                    throw new ApiException("The end must be after the start");
                if (Bookings(car.Id, 0).Any(x => x.StartTime < block.EndTime && block.StartTime < x.EndTime))
                    throw new ApiException("There is a booking in this period");
                car.Blocks.Add(block);
                return block.Id;
            });
            Post(app, O + "RemoveCarRentalBlockDate", true, r => OwnCar(r, r.Int("CarId")).Blocks.RemoveAll(b => b.Id == r.Int("CarBlockDateId")) > 0 ? true : throw new ApiException("Block not found", 404));
            Post(app, O + "GetCarAvailabilityDate", true, r => AvailabilityDto(r));
            Post(app, O + "GetCarBlockDate", true, r => AvailabilityDto(r));
            Post(app, O + "GetCarRentalPriceRange", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                return new { CarId = car.Id, r.User.Username, MinPrice = State.SettingDecimal("RentalPriceMin"), MaxPrice = State.SettingDecimal("RentalPriceMax"), SelectedRentalPrice = car.RentalPrice ?? 0 };
            });
            Post(app, O + "UpdateCarRentalPrice", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                decimal price = r.Dec("SelectedRentalPrice");
                if (price < State.SettingDecimal("RentalPriceMin") || price > State.SettingDecimal("RentalPriceMax"))
                    throw new ApiException("The price is outside the allowed range");
                car.RentalPrice = price;
                return true;
            });
            Post(app, O + "RemoveCar", true, r =>
            {
                var car = OwnCar(r, r.Int("CarId"));
                if (Bookings(car.Id, 0).Any())
                    throw new ApiException("This car has bookings in progress");
                car.IsRemoved = true;
                car.RentStatus = 0;
                return true;
            });
            Post(app, O + "GetAllRentalJob", true, r =>
            {
                int status = r.Int("CarRentalRequestStatus");
                return State.Rentals.Where(x => x.IsPaid && CarOf(x).OwnerUsername == r.User.Username && (status == 99 || x.RequestStatus == status))
                    .OrderByDescending(x => x.StartTime).Select(RentalJob).ToList();
            });

            Post(app, O + "GetCarOwnerLocation", true, r => State.Locations.Where(l => l.Username == r.User.Username).ToList());
            Post(app, O + "AddCarOwnerLocation", true, r =>
            {
                var location = CheckedLocation(r);
                location.Id = State.NewId();
                location.Username = r.User.Username;
                State.Locations.Add(FillState(location));
                return location.Id;
            });
            Post(app, O + "UpdateCarOwnerLocation", true, r =>
            {
                var location = CheckedLocation(r);
                int index = State.Locations.FindIndex(l => l.Id == location.Id && l.Username == r.User.Username);
                if (index < 0)
                    throw new ApiException("Address not found", 404);
                location.Username = r.User.Username;
                State.Locations[index] = FillState(location);
                return location.Id;
            });

            Post(app, O + "AddWithdrawalInfo", true, r =>
            {
                var info = State.WithdrawalInfos.FirstOrDefault(w => w.Username == r.User.Username);
                if (info == null)
                {
                    info = new WithdrawalInfo { Id = State.NewId(), Username = r.User.Username };
                    State.WithdrawalInfos.Add(info);
                }
                info.BeneficiaryName = r.Str("BeneficiaryName");
                info.BankName = r.Str("BankName");
                info.AccountNumber = r.Str("AccountNumber");
                info.PhotoUrl = State.SaveFile(r.File("Photo"));
                State.CheckBankAccount(info);
                return true;
            });
            Post(app, O + "GetWithdrawalInfo", true, r => State.WithdrawalInfos.FirstOrDefault(w => w.Username == r.User.Username));
            Get(app, O + "GetWithdrawalInfoById", true, r => State.WithdrawalInfos.FirstOrDefault(w => w.Username == r.User.Username && w.Id == r.QueryInt("id")) ?? throw new ApiException("Bank account not found", 404));
            Post(app, O + "SubmitWithdrawalRequest", true, r =>
            {
                decimal amount = r.Dec("Amount");
                var info = State.WithdrawalInfos.FirstOrDefault(w => w.Username == r.User.Username && w.Id == r.Int("WithdrawalInfoId")) ?? throw new ApiException("Please add a bank account");
                if (info.IsVerified != true)
                    throw new ApiException("Your bank account is under review");
                if (amount <= 0 || amount > State.OwnerBalance(r.User.Username))
                    throw new ApiException("Insufficient balance");
                var request = new WithdrawalRequest { Id = State.NewId(), Username = r.User.Username, Amount = amount, WithdrawalInfoId = info.Id };
                State.WithdrawalRequests.Add(request);
                State.OwnerTransactions.Add(new WalletTransaction { Id = State.NewId(), Username = r.User.Username, TransactAt = DateTime.UtcNow, Credit = amount, Type = 2, Status = 0, WithdrawalRequestId = request.Id });
                return true;
            });
            Post(app, O + "GetTransactionHistory", true, r => new
            {
                AvailableBalance = State.OwnerBalance(r.User.Username),
                WalletTransactions = State.OwnerTransactions.Where(t => t.Username == r.User.Username).OrderByDescending(t => t.Id)
                    .Select(t => new { t.Id, t.Debit, t.Credit, t.TransactAt, TransactionStatus = t.Status, CarOwnerWalletTransactionType = t.Type, t.WithdrawalRequestId }).ToList(),
            });
            Post(app, O + "GetOwnerCreditBalance", true, r => State.OwnerBalance(r.User.Username));
            Get(app, O + "GetTransactionDetailById", true, r =>
            {
                var t = State.OwnerTransactions.FirstOrDefault(x => x.Id == r.QueryInt("id") && x.Username == r.User.Username && x.RentalId != null) ?? throw new ApiException("Transaction not found", 404);
                var rental = State.Rentals.First(x => x.Id == t.RentalId);
                var car = CarOf(rental);
                var guest = State.Users[rental.RenterUsername];
                return new
                {
                    Amount = t.Debit - t.Credit,
                    DateTime = t.TransactAt,
                    GuestName = guest.Name,
                    GuestPhotoUrl = guest.PhotoUrl,
                    CarDisplayPhotoUrl = car.CoverPhotoUrl,
                    CarDisplayName = car.DisplayName,
                    CarPlateNumber = car.PlateNumber,
                    CarRentFrom = rental.StartTime,
                    CarRentTo = rental.EndTime,
                    rental.PickupMethod,
                    rental.ReturnMethod,
                    CarDeliveryOption = rental.DeliveryOption,
                    CarReturnOption = rental.ReturnOption,
                    DeliveryAddress = DeliveryLocation(rental)?.FullAddress,
                    PickupAddress = ReturnLocation(rental)?.FullAddress,
                };
            });
            Get(app, O + "GetWithdrawalRequestById", true, r =>
            {
                var request = State.WithdrawalRequests.FirstOrDefault(w => w.Id == r.QueryInt("id") && w.Username == r.User.Username) ?? throw new ApiException("Withdrawal not found", 404);
                var info = State.WithdrawalInfos.First(w => w.Id == request.WithdrawalInfoId);
                return new { info.BeneficiaryName, info.BankName, info.AccountNumber, request.IsProcessed, ProccessedAt = request.ProcessedAt, TransactionStatus = request.Status };
            });
        }

        Car CarOf(Rental rental) => State.Cars.First(c => c.Id == rental.CarId);

        Location CarLocation(Car car) => State.Locations.FirstOrDefault(l => l.Id == car.LocationId);

        Car OwnCar(Req r, int carId) => State.Cars.FirstOrDefault(c => c.Id == carId && c.OwnerUsername == r.User.Username && !c.IsRemoved) ?? throw new ApiException("Car not found", 404);

        /// <summary>Cars a renter can find: approved, listed, priced and placed, not the asker's own.</summary>
        IEnumerable<Car> Listed(Req r)
        {
            return State.Cars.Where(c => !c.IsRemoved && c.ReviewStatus == 1 && c.RentStatus != 0 && c.RentalPrice != null && CarLocation(c)?.Latitude != null
                && !State.Users[c.OwnerUsername].IsDeleted && c.OwnerUsername != r.User?.Username);
        }

        IEnumerable<(Car Car, double Km)> Nearby(Req r, double lat, double lng)
        {
            double radius = (double)State.SettingDecimal("NearbyRadiusKm");
            return Listed(r).Select(c => (Car: c, Km: DistanceKm(lat, lng, CarLocation(c).Latitude.Value, CarLocation(c).Longitude.Value))).Where(x => x.Km <= radius).OrderBy(x => x.Km);
        }

        /// <summary>Paid requests of a car that still hold its time (pending or accepted), except one.</summary>
        IEnumerable<Rental> Bookings(int carId, int exceptRentalId)
        {
            return State.Rentals.Where(x => x.CarId == carId && x.Id != exceptRentalId && x.IsPaid && (x.RequestStatus == 0 || x.RequestStatus == 1));
        }

        (int TotalRent, double Rating, DateTime? LastTripAt) CarStats(Car car)
        {
            var done = State.Rentals.Where(x => x.CarId == car.Id && x.RequestStatus == 3).ToList();
            var reviews = State.Reviews.Where(v => v.CarId == car.Id && !v.IsByHost).ToList();
            return (done.Count, reviews.Count == 0 ? 0 : Math.Round(reviews.Average(v => v.Rating), 1), done.Count == 0 ? null : done.Max(x => x.EndTime));
        }

        object CarDto(Car car, double km)
        {
            var location = CarLocation(car);
            var stats = CarStats(car);
            return new
            {
                CarId = car.Id,
                Desc = car.Description,
                car.BrandName,
                car.CoverPhotoUrl,
                car.PlateNumber,
                car.DisplayName,
                CurrentLocation = location?.FullAddress,
                HourRate = car.RentalPrice ?? 0,
                DistanceDifference = Math.Round(km, 2),
                stats.TotalRent,
                stats.Rating,
                CurrentLatitude = location?.Latitude ?? 0,
                CurrentLongitude = location?.Longitude ?? 0,
                stats.LastTripAt,
                CarBodyType = car.BodyType,
                TransmissionEnum = car.Transmission,
                IsNewListed = car.ApprovedAt > DateTime.UtcNow.AddDays(-30),
                car.IsHourly,
                car.IsDaily,
                car.IsRushHourBooking,
            };
        }

        object OwnerCarDto(Car car) => new
        {
            CarId = car.Id,
            car.DisplayName,
            CarReviewStatus = car.ReviewStatus,
            CarRentStatus = car.RentStatus,
            car.PlateNumber,
            CarModel = new { Id = car.ModelId, Name = car.ModelName },
            car.Year,
            car.Description,
            Photos = car.Photos.Select(p => new { p.Url, CarPhotoType = p.Type }).ToList(),
            Documents = car.Documents.Select(d => new { d.Url, CarDocumentType = d.Type }).ToList(),
            car.Specs,
            car.PetroType,
            car.WheelDriveType,
            car.SeaterType,
            car.Transmission,
            car.BodyType,
            car.InsuranceProvider,
            car.RoadTaxExpiredAt,
            car.InsuranceExpiredAt,
            car.CurrentMileage,
            car.SumInsured,
            car.RentalPrice,
            car.IsOTPVerified,
            car.RejectReason,
            car.IsHourly,
            car.IsDaily,
            car.IsRushHourBooking,
        };

        object AvailabilityDto(Req r)
        {
            var car = State.Cars.FirstOrDefault(c => c.Id == r.Int("CarId") && !c.IsRemoved) ?? throw new ApiException("Car not found", 404);
            return new
            {
                CarId = car.Id,
                car.IsActiveByDay,
                AvailableRecurringTimeFrom = car.RecurringTimeFrom,
                AvailableReccuringTimeTo = car.RecurringTimeTo,
                AvailableDateFrom = car.DateFrom,
                AvailableDateTo = car.DateTo,
                AvailableTimeFrom = car.TimeFrom,
                AvailableTimeTo = car.TimeTo,
                Address = CarLocation(car)?.FullAddress,
                DayOfWeeks = car.DayOfWeeks,
                FutureBookings = Bookings(car.Id, 0).Where(x => x.EndTime > DateTime.UtcNow).OrderBy(x => x.StartTime).Select(x => new { x.StartTime, x.EndTime }).ToList(),
                BlockDateTimes = car.Blocks.OrderBy(b => b.StartTime).Select(b => new
                {
                    CarBlockDateId = b.Id,
                    BlockStartDate = b.StartDate,
                    BlockEndDate = b.EndDate,
                    BlockStartTime = b.StartTime,
                    BlockEndTime = b.EndTime,
                    b.StartTime,
                    b.EndTime,
                }).ToList(),
            };
        }

        object ReviewDto(Review v)
        {
            var by = State.Users[v.Username];
            return new { Username = string.IsNullOrEmpty(by.Name) ? by.Username : by.Name, ProfileImageUrl = by.PhotoUrl, v.Rating, Review = v.Text, v.CreatedAt };
        }

        static string InitialName(User u) => string.IsNullOrEmpty(u.LastName) ? u.FirstName : $"{u.FirstName} {u.LastName[0]}.";

        static string StripPrefix(string text, string prefix) => text != null && text.StartsWith(prefix) ? text.Substring(prefix.Length) : text;

        static int PhotoType(string text)
        {
            int type = int.TryParse(text, out int n) ? n : Array.IndexOf(CarPhotoTypes, text);
            return type >= 1 && type < CarPhotoTypes.Length ? type : throw new ApiException("Invalid photo type");
        }

        bool SetRentStatus(Car car, int status)
        {
            if (status != 0 && status != 1)
                throw new ApiException("Invalid status");
            if (status == 1 && car.ReviewStatus != 1)
                throw new ApiException("This car is not approved yet");
            car.RentStatus = status == 1 && State.Rentals.Any(x => x.CarId == car.Id && x.RentalStatus == 10 && x.RequestStatus == 1) ? 2 : status;
            return true;
        }

        Location CheckedLocation(Req r)
        {
            var location = ReadLocation(r.Obj("Location")) ?? throw new ApiException("Address is required");
            if (string.IsNullOrWhiteSpace(location.Address) && string.IsNullOrWhiteSpace(location.AddressOne))
                throw new ApiException("Address is required");
            if (location.Latitude == null || location.Longitude == null)
                throw new ApiException("Please add a valid address");
            return location;
        }
    }
}
