using System;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Gesture
{
    /// <summary>
    /// Holds one view that two fingers zoom (from 1x to 4x) and one finger moves while it is
    /// zoomed in; zooming back to 1x puts it back in place.
    /// </summary>
    public class PinchPanContainer : ContentView
    {
        const double MaxScale = 4;

        double _startX;
        double _startY;

        public PinchPanContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;

            switch (e.Status)
            {
                case GestureStatus.Running:
                    // e.Scale is the change since the last update, so it multiplies the current scale.
                    Content.Scale = Math.Min(MaxScale, Math.Max(1, Content.Scale * e.Scale));
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    if (Content.Scale <= 1)
                    {
                        Content.TranslationX = 0;
                        Content.TranslationY = 0;
                    }
                    break;
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Content == null || Content.Scale <= 1)
                return;

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    _startX = Content.TranslationX;
                    _startY = Content.TranslationY;
                    break;
                case GestureStatus.Running:
                    Content.TranslationX = _startX + e.TotalX;
                    Content.TranslationY = _startY + e.TotalY;
                    break;
            }
        }
    }
}
