/*
 * Exposes the API base URL and port as read-only settings.
 */
namespace LorbeTra.Mobile.Abstractions.Core
{
    public interface IAppConfig
    {
        string ApiBaseUrl { get; }

        int ApiPort { get; }
    }
}
