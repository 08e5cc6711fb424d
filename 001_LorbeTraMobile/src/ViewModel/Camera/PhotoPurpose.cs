/*
 * Photo purposes numbered implicitly 0 to 2, so FrontDocument is the default.
 */
namespace LorbeTra.Mobile.ViewModel.Camera
{
    public enum PhotoPurpose
    {
        FrontDocument,
        BackDocument,
        Selfie
    }
}
