// Stands in for the backend's reference-data, announcement and voucher endpoints, and for the outside services the app calls: Google geocoding and the senangPay checkout page.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LorbeTra.Api
{
    public partial class ApiServer
    {
        void MapShared(WebApplication app)
        {
            const string S = "/api/v1/shared/";
            // Reference data a signed-out visitor sees too: the app asks for it with or without a token.
            Get(app, S + "GetAllAirportLocation", false, r => State.Seed.Airports);
            Get(app, S + "GetAllStates", false, r => State.Seed.States.Select(s => new { s.Id, s.Name }).ToList());
            Get(app, S + "GetRushBookingSetting", false, r => State.Seed.Settings.Where(s => s.Key.StartsWith("Rush")).ToList());
            Get(app, S + "GetAllCarBrands", false, r => State.Seed.Brands);
            Get(app, S + "GetAllCarSpec", false, r => State.Seed.Specs);
            Get(app, S + "GetDownloadLink", false, r => Results.Text(State.Setting("DownloadLink")));
            Post(app, S + "CheckAppIsLatestVersion", false, r =>
            {
                string latest = State.Setting(r.Int("OS") == 2 ? "AppLatestVersioniOS" : "AppLatestVersionAndroid");
                return Version.TryParse(r.Str("Version"), out var version) && Version.TryParse(latest, out var required) && version >= required;
            });
            Get(app, S + "GetRenterSupportNumber", true, r => Results.Text(State.Users[CarOf(PartyRental(r, r.QueryInt("rentalID"))).OwnerUsername].Username));

            Post(app, "/api/v1/announcement/GetAllForRenter", false, r => Announcements("Renter"));
            Post(app, "/api/v1/announcement/GetAllForOwner", true, r => Announcements("Owner"));

            const string V = "/api/v1/voucher/";
            Post(app, V + "GetLatestPromo", false, r => ActiveVouchers().Where(v => (bool?)v["IsPublic"] == true).OrderByDescending(v => ParseTime((string)v["StartTime"])).Take(5).Select(VoucherDto).ToList());
            Post(app, V + "GetAllPublicVouhcer", true, r => ActiveVouchers().Where(v => (bool?)v["IsPublic"] == true).Select(VoucherDto).ToList());
            Post(app, V + "SearchVoucherByCode", true, r => ActiveVouchers().Where(v => string.Equals((string)v["Code"], r.Str("Code")?.Trim(), StringComparison.OrdinalIgnoreCase)).Select(VoucherDto).ToList());
            Post(app, V + "GetUserWalletVoucher", true, r => State.RedeemedVouchers.Where(x => x.Username == r.User.Username && x.UsedByRentalId == null)
                .Select(x => ActiveVouchers().FirstOrDefault(v => (int)v["Id"] == x.VoucherId)).Where(v => v != null).Select(VoucherDto).ToList());
            Post(app, V + "RedeemVoucher", true, r =>
            {
                int id = r.Int("VoucherId");
                var voucher = ActiveVouchers().FirstOrDefault(v => (int)v["Id"] == id) ?? throw new ApiException("This voucher is not available", 404);
                int max = (int?)voucher["MaxRedemptionByUser"] ?? 0;
                if (max > 0 && State.RedeemedVouchers.Count(x => x.Username == r.User.Username && x.VoucherId == id) >= max)
                    throw new ApiException("You have already redeemed this voucher");
                State.RedeemedVouchers.Add(new RedeemedVoucher { Username = r.User.Username, VoucherId = id });
                return true;
            });

            Get(app, "/maps/api/geocode/json", false, r => Geocode(r.Query("address"), r.Query("key")));
            Get(app, "/senangpay/payment/{merchant}", false, r => Checkout(r));
            Get(app, "/files/{name}", false, r => State.Files.TryGetValue((string)r.Http.Request.RouteValues["name"], out var data) ? Results.Bytes(data, "image/jpeg") : Results.NotFound());
        }

        List<JsonNode> Announcements(string audience)
        {
            return State.Seed.Announcements.Where(a => (string)a["Audience"] == audience).Select(a =>
            {
                var o = a.DeepClone().AsObject();
                o.Remove("Audience");
                o["Contacts"] ??= new JsonArray();
                o["Photos"] ??= new JsonArray();
                return (JsonNode)o;
            }).ToList();
        }

        IEnumerable<JsonObject> ActiveVouchers()
        {
            var now = DateTime.UtcNow;
            return State.Seed.Vouchers.OfType<JsonObject>().Where(v => ParseTime((string)v["StartTime"]) <= now && ParseTime((string)v["EndTime"]) >= now);
        }

        static JsonObject VoucherDto(JsonObject voucher)
        {
            var o = voucher.DeepClone().AsObject();
            o.Remove("IsPublic");
            return o;
        }

        /// <summary>Google's geocoding answer, from the addresses this server holds: owner and car locations, airports and states.</summary>
        object Geocode(string address, string key)
        {
            if (string.IsNullOrEmpty(key))
                return new { results = new object[0], status = "REQUEST_DENIED", error_message = "You must use an API key to authenticate each request." };
            string query = Words(address);
            var places = State.Locations.Where(l => l.Latitude != null && l.Longitude != null).Select(l => (Full: l.FullAddress, Line: l.Address, Lat: l.Latitude.Value, Lng: l.Longitude.Value, Type: "street_address"))
                .Concat(State.Seed.Airports.Select(a => (Full: $"{a.Name}, {a.Address}", Line: a.Name, Lat: a.Latitude ?? 0, Lng: a.Longitude ?? 0, Type: "airport")))
                .Concat(State.Seed.States.Select(s => (Full: s.Name + ", Malaysia", Line: s.Name, Lat: s.Latitude, Lng: s.Longitude, Type: "administrative_area_level_1")))
                .ToList();
            var found = query.Length == 0 ? places.Take(0).ToList()
                : places.Where(p => Words(p.Full) == query || Words(p.Line) == query).ToList();
            if (found.Count == 0 && query.Length > 0)
                found = places.Where(p => p.Type != "administrative_area_level_1" && (Words(p.Full).Contains(query) || Words(p.Line).Length >= 5 && query.Contains(Words(p.Line)))).ToList();
            if (found.Count == 0 && query.Length > 0)
                found = places.Where(p => p.Type != "street_address" && $" {query} ".Contains($" {Words(p.Line)} ")).ToList();
            var results = found.GroupBy(p => (p.Lat, p.Lng)).Select(g => g.First()).Select(p => new
            {
                address_components = new object[0],
                formatted_address = p.Full,
                geometry = new
                {
                    location = new { lat = p.Lat, lng = p.Lng },
                    location_type = p.Type == "street_address" ? "ROOFTOP" : "APPROXIMATE",
                    viewport = new { northeast = new { lat = Math.Round(p.Lat + 0.01, 6), lng = Math.Round(p.Lng + 0.01, 6) }, southwest = new { lat = Math.Round(p.Lat - 0.01, 6), lng = Math.Round(p.Lng - 0.01, 6) } },
                },
                place_id = "standin-" + Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(p.Full))).Substring(0, 16),
                types = new[] { p.Type },
            }).ToList();
            return new { results, status = results.Count > 0 ? "OK" : "ZERO_RESULTS" };
        }

        static string Words(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in (text ?? "").ToLowerInvariant())
                sb.Append(char.IsLetterOrDigit(c) ? c : ' ');
            return string.Join(" ", sb.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>The gateway's checkout page: it checks the order and its hash and answers unpaid; only ApiState.MarkPaid pays it.</summary>
        IResult Checkout(Req r)
        {
            string merchant = (string)r.Http.Request.RouteValues["merchant"], key = State.Setting("PaymentMerchantKey");
            string detail = r.Query("detail"), amount = r.Query("amount"), orderId = r.Query("order_id");
            string hash = Convert.ToHexString(HMACSHA256.HashData(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(key + detail + amount + orderId))).ToLowerInvariant();
            var payment = State.Payments.FirstOrDefault(p => p.OrderId == orderId);
            string message;
            if (merchant != State.Setting("PaymentMerchantCode"))
                message = "Unknown merchant.";
            else if (hash != r.Query("hash"))
                message = "Invalid hash.";
            else if (payment == null)
                message = "Unknown order.";
            else
            {
                // The gateway sends the buyer back to the merchant's return address with the order's result.
                payment.IsCheckoutOpened = true;
                string result = payment.IsPaid ? "status=1&message=Payment+successful" : "status=0&message=Payment+was+not+completed";
                return Results.Redirect($"{State.Setting("PaymentReturnUrl")}?{result}&order_id={Uri.EscapeDataString(orderId)}");
            }
            string html = $"<html><body><h1>Payment</h1><p>{WebUtility.HtmlEncode(detail)}</p><p>Order {WebUtility.HtmlEncode(orderId)}: RM {WebUtility.HtmlEncode(amount)}</p><p>{message}</p></body></html>";
            return Results.Content(html, "text/html");
        }
    }
}
