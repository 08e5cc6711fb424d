// Stand-in for Plugin.Media's CrossMedia: the phone's camera and gallery are not rebuilt, so each
// photo taken or picked is a new blank 1x1 PNG file.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    internal sealed class MediaImplementation : IMedia
    {
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(WritePlaceholder());
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(WritePlaceholder());
        }

        private static MediaFile WritePlaceholder()
        {
            var path = Path.Combine(Path.GetTempPath(), $"photo_{Guid.NewGuid():N}.png");
            File.WriteAllBytes(path, Convert.FromBase64String(BlankPng));
            return new MediaFile(path);
        }
    }
}
