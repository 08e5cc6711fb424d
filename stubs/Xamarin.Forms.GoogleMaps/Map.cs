// Stand-in for Xamarin.Forms.GoogleMaps.Map: the map is drawn by a native renderer, so this keeps its pins, settings and region, and reports camera moves.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty HasScrollEnabledProperty =
            BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty InitialCameraUpdateProperty =
            BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map), null);

        public event EventHandler<PinClickedEventArgs> PinClicked;

        /// <summary>
        /// Never raised in this stub, where the native Google map raises it for a tap away from
        /// pins.
        /// </summary>
        public event EventHandler<MapClickedEventArgs> MapClicked;

        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public bool HasScrollEnabled
        {
            get => (bool)GetValue(HasScrollEnabledProperty);
            set => SetValue(HasScrollEnabledProperty, value);
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        public CameraUpdate InitialCameraUpdate
        {
            get => (CameraUpdate)GetValue(InitialCameraUpdateProperty);
            set => SetValue(InitialCameraUpdateProperty, value);
        }

        /// <summary>
        /// A plain list, so adding or removing a pin notifies nothing, where the library's
        /// observable collection updates the native markers.
        /// </summary>
        public IList<Pin> Pins { get; } = new List<Pin>();

        public UiSettings UiSettings { get; } = new UiSettings();

        // The region on show; set by MoveToRegion.
        public MapSpan Region { get; private set; }

        // A touch on a pin, as the native map reports it.
        public void SendPinClicked(Pin pin)
        {
            PinClicked?.Invoke(this, new PinClickedEventArgs(pin));
        }

        // The camera settles on the new region at once, so the camera-idle handlers run here.
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            Region = mapSpan;
            CameraIdled?.Invoke(this, new CameraIdledEventArgs(new CameraPosition(mapSpan.Center)));
        }
    }

    public class UiSettings
    {
        public bool ScrollGesturesEnabled { get; set; } = true;

        public bool ZoomGesturesEnabled { get; set; } = true;

        public bool ZoomControlsEnabled { get; set; } = true;
    }
}
