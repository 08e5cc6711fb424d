/*
 * Sets brightness by a float factor and reads it back as a float.
 */
namespace LorbeTra.Mobile.Abstractions.PlatformSpecific
{
    public interface IBrightnessService
    {
        void SetBrightness(float factor);

        float GetBrightness();
    }
}
