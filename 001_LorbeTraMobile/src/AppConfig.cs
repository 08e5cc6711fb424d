using LorbeTra.Mobile.Abstractions.Core;

namespace LorbeTra.Mobile
{
    public class AppConfig : IAppConfig
    {
        public string ApiBaseUrl => "http://api.carshare.example/";
        public int ApiPort => 80;
    }
}
