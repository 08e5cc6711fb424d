// Stands in for Xamarin.Essentials' Browser, Launcher, Map, Share and Clipboard: what the app opens is handed to the
// device (Platform.Opened), which shows it on the screen; the clipboard keeps its text on the device.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);
        }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            return OpenAsync(new Uri(uri), launchMode);
        }

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            // The launch mode is ignored, where Xamarin.Essentials chooses an in-app or an
            // external browser by it.
            return Platform.Open("browser " + uri.AbsoluteUri);
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            return Platform.Open("launcher " + uri.OriginalString);
        }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            string at = string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
            string name = string.IsNullOrEmpty(options?.Name) ? "" : " (" + options.Name + ")";
            return Platform.Open("map " + at + name + " " + (options?.NavigationMode ?? NavigationMode.None));
        }
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }

        public string Name { get; set; }
    }

    public enum NavigationMode
    {
        None = 0,
        Default = 1,
        Bicycling = 2,
        Driving = 3,
        Transit = 4,
        Walking = 5
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            return Platform.Open("share " + request.Title + ": " + request.Text);
        }
    }

    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            // Only Platform.ClipboardText changes, and the ClipboardContentChanged event of
            // Xamarin.Essentials has no counterpart here.
            Platform.ClipboardText = text;
            return Task.CompletedTask;
        }
    }
}
