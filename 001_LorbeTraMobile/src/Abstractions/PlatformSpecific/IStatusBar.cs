/*
 * Declares parameterless platform calls to hide and show the status bar.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface IStatusBar
    {
        void HideStatusBar();

        void ShowStatusBar();
    }
}
