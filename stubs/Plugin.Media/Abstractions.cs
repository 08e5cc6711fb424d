// Stand-in for Plugin.Media.Abstractions: the media interface, the photo file and the options the app sets.
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public class MediaFile
    {
        private readonly string _path;

        internal MediaFile(string path)
        {
            _path = path;
        }

        /// <summary>
        /// A new stream over the photo file; the caller disposes it.
        /// </summary>
        public Stream GetStreamWithImageRotatedForExternalStorage()
        {
            return File.OpenRead(_path);
        }
    }

    public enum PhotoSize
    {
        Custom
    }

    public enum CameraDevice
    {
        Rear,
        Front
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int CustomPhotoSize { get; set; }

        public int CompressionQuality { get; set; }

        public bool RotateImage { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public bool RotateImage { get; set; }

        public int CompressionQuality { get; set; }

        public bool SaveToAlbum { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public int CustomPhotoSize { get; set; }
    }
}
