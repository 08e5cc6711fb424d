/*
 * Declares one parameterless platform call that opens the app settings.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface IAppSettingsHelper
    {
        void OpenAppSettings();
    }
}
