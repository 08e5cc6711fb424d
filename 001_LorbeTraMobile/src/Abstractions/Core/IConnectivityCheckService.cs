/*
 * Declares asynchronous checks that each report reachability as a boolean.
 */
namespace LorbeTra.Mobile.Abstractions.Core
{
    using System.Net.Http;
    using System.Threading.Tasks;

    public interface IConnectivityCheckService
    {
        Task<bool> IsInternetAvailableAsync();

        /// <summary>
        /// Omitting the port passes 9809; a parameterless overload also exists.
        /// </summary>
        Task<bool> IsHttpsRemoteReachableAsync(string url, int port = 9809);

        Task<bool> IsHttpsRemoteReachableAsync();
    }
}
