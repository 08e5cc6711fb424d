// Stands in for the app's backend host: starts the in-memory API on 127.0.0.1 and maps the request plumbing (JSON, forms, bearer tokens, errors as text).
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LorbeTra.Api
{
    /// <summary>An error the app shows as text through Utils.ShowAPIError.</summary>
    public class ApiException : Exception
    {
        public ApiException(string message, int status = 400) : base(message)
        {
            Status = status;
        }

        public int Status { get; }
    }

    /// <summary>Leaves Ctrl+C and SIGTERM to the process that hosts the server (the phone stand-in, a test or Program).</summary>
    class HostedLifetime : IHostLifetime
    {
        /// <summary>
        /// Finishing at once, where the host's default ConsoleLifetime would hook Ctrl+C and
        /// SIGTERM, means this host never stops itself on a signal and waits for StopAsync to be
        /// called.
        /// </summary>
        public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    /// <summary>One request: its JSON body or form, the signed-in user and typed readers for both.</summary>
    public class Req
    {
        internal HttpContext Http;
        internal JsonObject Body = new JsonObject();
        internal IFormCollection Form;
        internal User User;
        internal ApiState S;

        internal string Str(string name)
        {
            if (Form != null)
                return Form.TryGetValue(name, out var v) ? v.ToString() : null;
            var node = Body[name];
            if (node == null)
                return null;
            return node is JsonValue value && value.TryGetValue(out string s) ? s : node.ToJsonString();
        }

        internal string Query(string name) => Http.Request.Query.FirstOrDefault(q => string.Equals(q.Key, name, StringComparison.OrdinalIgnoreCase)).Value.ToString();

        internal int QueryInt(string name) => int.TryParse(Query(name), out int v) ? v : throw new ApiException($"{name} is required");

        internal double? DoubleN(string name) => double.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) || double.TryParse(Str(name), out v) ? v : (double?)null;

        internal decimal Dec(string name) => decimal.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal v) || decimal.TryParse(Str(name), out v) ? v : 0m;

        internal int? IntN(string name) => int.TryParse(Str(name), out int v) ? v : (int?)null;

        internal int Int(string name) => IntN(name) ?? 0;

        internal bool Bool(string name) => bool.TryParse(Str(name), out bool v) && v;

        internal DateTime? TimeN(string name) => ApiServer.ParseTime(Str(name));

        internal DateTime Time(string name) => TimeN(name) ?? throw new ApiException($"{name} is required");

        internal JsonObject Obj(string name) => Body[name] as JsonObject;

        internal JsonArray Arr(string name) => Body[name] as JsonArray ?? new JsonArray();

        internal byte[] File(string name)
        {
            var file = Form?.Files.GetFile(name) ?? throw new ApiException($"{name} is required");
            using var stream = new MemoryStream();
            file.CopyTo(stream);
            return stream.ToArray();
        }

        /// <summary>The user named in the body, for the few calls the app makes without a token.</summary>
        internal User NamedUser()
        {
            string username = Str("Username");
            return username != null && S.Users.TryGetValue(username, out var user) && !user.IsDeleted ? user : throw new ApiException("User not found", 404);
        }
    }

    public partial class ApiServer
    {
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNamingPolicy = null };
        WebApplication _app;

        ApiServer(ApiState state)
        {
            State = state;
        }

        public string Address { get; private set; }
        public ApiState State { get; }

        public static async Task<ApiServer> StartAsync(string url, TextWriter log = null)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton<IHostLifetime, HostedLifetime>();
            var server = new ApiServer(ApiState.LoadSeed());
            server.State.Log = log ?? Console.Error;
            var app = builder.Build();
            app.Use(async (http, next) =>
            {
                await next();
                // A device asks for its pushes several times a second: that is no call of the app's.
                if (!http.Request.Path.StartsWithSegments("/onesignal"))
                    server.State.Log.WriteLine($"{http.Request.Method} {http.Request.Path}{http.Request.QueryString} {http.Response.StatusCode}");
            });
            server.MapUsers(app);
            server.MapCars(app);
            server.MapRentals(app);
            server.MapShared(app);
            await app.StartAsync();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            server.Address = address.TrimEnd('/') + "/";
            server.State.BaseUrl = server.Address;
            server._app = app;
            return server;
        }

        public async Task StopAsync()
        {
            await _app.StopAsync();
            await _app.DisposeAsync();
        }

        /// <summary>Times arrive as the app's Newtonsoft writes them; a time without an offset is UTC, as the app sends it.</summary>
        internal static DateTime? ParseTime(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var time) ? time : throw new ApiException($"Invalid date: {text}");
        }

        /// <summary>Maps one endpoint. With auth, the call must bear a token from sign-in (401 otherwise).</summary>
        void Map(WebApplication app, string method, string path, bool auth, Func<Req, object> handler)
        {
            app.MapMethods(path, new[] { method }, async (HttpContext http) =>
            {
                var req = new Req { Http = http, S = State };
                try
                {
                    if (http.Request.HasFormContentType)
                    {
                        req.Form = await http.Request.ReadFormAsync();
                    }
                    else
                    {
                        string text = await new StreamReader(http.Request.Body).ReadToEndAsync();
                        if (!string.IsNullOrWhiteSpace(text))
                            req.Body = JsonNode.Parse(text) as JsonObject ?? new JsonObject();
                    }
                }
                catch (Exception e) when (e is JsonException || e is InvalidDataException || e is IOException)
                {
                    return Results.Text("Invalid request body", statusCode: 400);
                }
                lock (State)
                {
                    req.User = Authenticate(http);
                    if (auth && req.User == null)
                        return Results.Text("Unauthorized", statusCode: 401);
                    try
                    {
                        // Serialised here, under the lock, so a later call cannot change the state mid-answer.
                        object result = handler(req);
                        return result as IResult ?? Results.Text(JsonSerializer.Serialize(result, JsonOptions), "application/json; charset=utf-8");
                    }
                    catch (ApiException e)
                    {
                        return Results.Text(e.Message, statusCode: e.Status);
                    }
                    catch (Exception e) when (e is JsonException || e is FormatException)
                    {
                        return Results.Text("Invalid request", statusCode: 400);
                    }
                }
            });
        }

        void Post(WebApplication app, string path, bool auth, Func<Req, object> handler) => Map(app, "POST", path, auth, handler);

        void Get(WebApplication app, string path, bool auth, Func<Req, object> handler) => Map(app, "GET", path, auth, handler);

        User Authenticate(HttpContext http)
        {
            string header = http.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            string token = header.Substring(7).Trim();
            return State.Tokens.TryGetValue(token, out string username) && State.Users.TryGetValue(username, out var user) && !user.IsDeleted ? user : null;
        }

        static Location ReadLocation(JsonObject node) => node == null ? null : node.Deserialize<Location>(JsonOptions);

        internal static double DistanceKm(double lat1, double lng1, double lat2, double lng2)
        {
            double rad = Math.PI / 180;
            double dLat = (lat2 - lat1) * rad, dLng = (lng2 - lng1) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
