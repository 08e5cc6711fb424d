using Android.Content;
using Android.Views;
using Camera = Android.Hardware.Camera;

namespace LorbeTra.Mobile.Droid.CustomRenderer
{
    /// <summary>
    /// The native view behind the Forms CameraPreview: a surface that shows the frames of the
    /// camera in Preview. Declared in the renderer's namespace, so the renderer's unqualified
    /// CameraPreview means this class and not the Forms control.
    /// </summary>
    public class CameraPreview : ViewGroup, ISurfaceHolderCallback
    {
        private readonly SurfaceView _surfaceView;

        /// <summary>
        /// The opened camera. The renderer sets it and releases it; this view only starts and
        /// stops its preview.
        /// </summary>
        public Camera Preview { get; set; }

        public bool IsPreviewing { get; set; }

        public CameraPreview(Context context) : base(context)
        {
            _surfaceView = new SurfaceView(context);
            AddView(_surfaceView);
            _surfaceView.Holder.AddCallback(this);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // The surface fills the whole view.
            _surfaceView.Measure(MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly));
            _surfaceView.Layout(0, 0, r - l, b - t);
        }

        /// <summary>
        /// The preview starts once the surface exists, which is after the renderer has set Preview.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            if (Preview == null)
                return;
            Preview.SetPreviewDisplay(holder);
            Preview.StartPreview();
            IsPreviewing = true;
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            if (Preview != null && IsPreviewing)
            {
                Preview.StopPreview();
                IsPreviewing = false;
            }
        }
    }
}
