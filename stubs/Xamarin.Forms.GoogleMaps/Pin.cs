// Stand-in for Xamarin.Forms.GoogleMaps.Pin, its type, its icon (BitmapDescriptor and its factory) and the pin-click event arguments.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public class Pin
    {
        public string Label { get; set; }

        public string Address { get; set; }

        public object Tag { get; set; }

        public PinType Type { get; set; }

        public BitmapDescriptor Icon { get; set; }

        public Position Position { get; set; }
    }

    public enum PinType
    {
        Place
    }

    public class BitmapDescriptor
    {
        internal BitmapDescriptor()
        {
        }

        // Tells descriptors apart, e.g. as a cache key for their native bitmaps.
        public string Id { get; } = Guid.NewGuid().ToString();

        // The view a pin's icon is drawn from.
        public View View { get; internal set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor DefaultMarker(Color color)
        {
            return new BitmapDescriptor();
        }

        public static BitmapDescriptor FromView(View view)
        {
            return new BitmapDescriptor { View = view };
        }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }

        // Set by a handler that has dealt with the click, so the map's own pin behaviour is skipped.
        public bool Handled { get; set; }
    }
}
