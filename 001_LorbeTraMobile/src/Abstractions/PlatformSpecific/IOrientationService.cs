/*
 * Declares three parameterless platform calls: Landscape, Portrait and FullUser.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface IOrientationService
    {
        void Landscape();

        void Portrait();

        void FullUser();
    }
}
