// Stands in for Xamarin.Android.Net.AndroidClientHandler, the one Android type that the Android part's
// HttpClientFactory uses: a plain HttpClientHandler that takes the read and connect timeouts the factory sets.
using System;
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        public TimeSpan ReadTimeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }
    }
}
