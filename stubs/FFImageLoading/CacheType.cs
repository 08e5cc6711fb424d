// Stand-in for FFImageLoading.Cache.CacheType: where a loaded image is kept (the app's XAML only sets All).
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}
