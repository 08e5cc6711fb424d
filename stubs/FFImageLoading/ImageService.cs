// Stand-in for FFImageLoading.ImageService: the shared image loader, whose work the app pauses while a list flings.
namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        internal bool IsPaused { get; private set; }

        public void SetPauseWork(bool pauseWork)
        {
            IsPaused = pauseWork;
        }
    }
}
