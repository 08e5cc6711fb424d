/*
 * Declares long and short toast calls, each taking a message string.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface IToastMessage
    {
        void ShowLongToast(string message);

        void ShowShortToast(string message);
    }
}
