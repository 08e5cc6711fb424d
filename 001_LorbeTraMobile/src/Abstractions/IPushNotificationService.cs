/*
 * Declares two synchronous calls, InitOneSignal and Unsubcribe, with no results.
 */
namespace LorbeTra.Mobile.Abstractions
{
    public interface IPushNotificationService
    {
        void InitOneSignal();

        void Unsubcribe();
    }
}
