/*
 * Reports connectivity through the Connectivity plugin. IsInternetAvailableAsync reads the current
 * connection flag, while the reachability methods probe a host and port with a 5000 ms timeout.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using LorbeTra.Mobile.Abstractions.Core;

namespace LorbeTra.Mobile.Services
{
    public class ConnectivityCheckService : IConnectivityCheckService
    {
        public ConnectivityCheckService()
        {
        }

        public Task<bool> IsInternetAvailableAsync()
        {
            // The synchronous flag is wrapped in an already completed task, so awaiting it does
            // not yield.
            return Task.FromResult(CrossConnectivity.Current.IsConnected);
        }

        /// <summary>
        /// The port defaults to 80, which the parameterless overload relies on because it passes
        /// only a URL.
        /// </summary>
        public async Task<bool> IsHttpsRemoteReachableAsync(string url, int port = 80)
        {
            return await CrossConnectivity.Current.IsRemoteReachable(url, port, 5000);
        }
        public async Task<bool> IsHttpsRemoteReachableAsync()
        {
            // Every CarService call goes through this host, the backend's address setting.
            return await this.IsHttpsRemoteReachableAsync(Environment.GetEnvironmentVariable("LORBETRA_API_URL") ?? "http://backend-host.example/");
        }
    }
}
