/*
 * Reads LORBETRA_API_URL on every access and falls back to a fixed address when it is unset; the
 * port is fixed.
 */
using LorbeTra.Mobile.Abstractions.Core;

namespace LorbeTra.Mobile
{
    public class AppConfig : IAppConfig
    {
        public string ApiBaseUrl => System.Environment.GetEnvironmentVariable("LORBETRA_API_URL") ?? "http://api.carshare.example/";
        public int ApiPort => 80;
    }
}
