// Stand-in for the camera types of Xamarin.Forms.GoogleMaps: where the map's camera looks, how to move it, and the map's camera and click event arguments.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public class CameraPosition
    {
        public CameraPosition(Position target)
        {
            Target = target;
        }

        public Position Target { get; }
    }

    public class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        internal Position Position { get; }

        internal double Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom)
        {
            return new CameraUpdate(position, zoom);
        }
    }

    public class CameraIdledEventArgs : EventArgs
    {
        public CameraIdledEventArgs(CameraPosition position)
        {
            Position = position;
        }

        public CameraPosition Position { get; }
    }

    public class MapClickedEventArgs : EventArgs
    {
    }
}
