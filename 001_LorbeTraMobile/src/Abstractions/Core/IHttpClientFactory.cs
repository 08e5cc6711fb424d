/*
 * Supplies HttpClient instances, either directly or through an asynchronous bearer-token variant.
 */
namespace LorbeTra.Mobile.Abstractions.Core
{
    using System.Net.Http;
    using System.Threading.Tasks;

    public interface IHttpClientFactory
    {
        HttpClient GetHttpClient();

        Task<HttpClient> GetHttpClientWithAuthorizationBearerTokenAsync();
    }
}
