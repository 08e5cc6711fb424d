/*
 * Selects the rear camera (0, the default) or the front camera (1).
 */
namespace LorbeTra.Mobile.CustomControl
{
    public enum CameraOptions
    {
        Rear = 0,
        Front = 1
    }
}
