/*
 * Supplies HttpClient instances for API calls. GetHttpClient lazily builds one shared client on
 * the Android native handler and returns it on later calls. The other two methods build a new
 * client on each call with a plain HttpClientHandler, aimed at the base URL joined with the
 * configured port. One of them also adds a bearer token read from the security token store.
 */
using System;
using System.Net;
using System.Net.Http;
using Xamarin.Android.Net;

using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;

namespace LorbeTra.Mobile.Droid.Services
{
    public class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// Shared client for GetHttpClient, null until first use and then reused; settings fixed at
        /// creation, such as the base address, are not refreshed.
        /// </summary>
        HttpClient _httpClient = null;

        readonly IAppConfig _appConfig;
        readonly ISecurityTokenDataStore _securityTokenDataStore;

        private const string scheme = "Bearer";

        public HttpClientFactory(IAppConfig appConfig, ISecurityTokenDataStore securityTokenDataStore)
        {
            _appConfig = appConfig;
            _securityTokenDataStore = securityTokenDataStore;
        }

        private HttpMessageHandler CreateHandler()
        {
            // Read and connect waits of five minutes each match the client's overall Timeout, and
            // deflate or gzip responses are decoded automatically.
            var handler = new AndroidClientHandler()
            {
                ReadTimeout = TimeSpan.FromMinutes(5),
                ConnectTimeout = TimeSpan.FromMinutes(5),
                AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip
            };

            return handler;
        }

        public HttpClient GetHttpClient()
        {
            if (_httpClient == null)
            {
                var handler = CreateHandler();

                _httpClient = new HttpClient(handler);
                _httpClient.Timeout = TimeSpan.FromMinutes(5);
                // Uses ApiBaseUrl alone, without ApiPort.
                _httpClient.BaseAddress = new Uri(_appConfig.ApiBaseUrl);
                _httpClient.DefaultRequestHeaders.Add("X-Is-Mobile-Request", "true");
            }
            return _httpClient;
        }

        public async System.Threading.Tasks.Task<HttpClient> GetHttpClientWithAuthorizationBearerTokenAsync()
        {
            // A base URL B and port 5000 give B:5000, so ApiBaseUrl must be scheme and host only;
            // a trailing slash or path before the port makes the Uri invalid.
            string endpointUrl = $"{_appConfig.ApiBaseUrl}:{_appConfig.ApiPort}";
            HttpClientHandler handler = new HttpClientHandler();
            HttpClient httpClient = new HttpClient(handler);
            httpClient.BaseAddress = new Uri(endpointUrl);
            httpClient.DefaultRequestHeaders.Add("X-Is-Mobile-Request", "true");

            // The token is read fresh for each client; the caller owns the returned client and its
            // disposal.
            var token = await _securityTokenDataStore.GetSecurityTokenAsync();
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(scheme, token);

            return httpClient;
        }

        /// <summary>
        /// Returns synchronously and, like the bearer variant, creates a new client on each call
        /// that the caller owns.
        /// </summary>
        public HttpClient GetHttpClientAsync()
        {
            string endpointUrl = $"{_appConfig.ApiBaseUrl}:{_appConfig.ApiPort}";
            HttpClientHandler handler = new HttpClientHandler();

            HttpClient httpClient = new HttpClient(handler);
            httpClient.BaseAddress = new Uri(endpointUrl);
            httpClient.DefaultRequestHeaders.Add("X-Is-Mobile-Request", "true");

            return httpClient;
        }
    }
}
