/*
 * Declares a single platform call, closeApplication, with no parameters or result.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
