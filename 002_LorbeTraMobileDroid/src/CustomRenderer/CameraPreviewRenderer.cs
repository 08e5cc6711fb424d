/*
 * Hosts an Android camera preview inside a Xamarin.Forms CameraPreview element and turns a
 * captured picture into a compressed Base64 JPEG on that element. OnElementChanged builds the
 * native view, opens the camera chosen by the element and wires the element's take and retake
 * events. Taking a photo passes this renderer to the camera as every callback, so OnPictureTaken
 * receives the image bytes. It writes them to external storage, rotates, scales and recompresses a
 * copy, and pushes the result back through Photo64 and PhotoTook. The surface callbacks manage a
 * separate Camera instance held in its own field.
 */
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Media;
using Android.Graphics;
using Android.Views;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LorbeTra.Mobile.CustomControl;
using Math = System.Math;
using Camera = Android.Hardware.Camera;

namespace LorbeTra.Mobile.Droid.CustomRenderer
{
    public class CameraPreviewRenderer : ViewRenderer<LorbeTra.Mobile.CustomControl.CameraPreview, CameraPreview>, Camera.IPictureCallback, IJavaObject, IDisposable, Camera.IPreviewCallback, Camera.IShutterCallback, ISurfaceHolderCallback
    {
        /// <summary>
        /// Native preview view, assigned only when OnElementChanged creates the control; used for
        /// click wiring, starting the preview and taking pictures.
        /// </summary>
        CameraPreview cameraPreview;
        /// <summary>
        /// Camera opened in SurfaceCreated and released in SurfaceDestroyed, kept apart from the
        /// camera on Control.Preview.
        /// </summary>
        Camera camera;
        /// <summary>
        /// Forms element currently attached; OnPictureTaken and rotate read it for the camera side,
        /// and it receives the finished photo.
        /// </summary>
        private LorbeTra.Mobile.CustomControl.CameraPreview customCamera;

        public CameraPreviewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<LorbeTra.Mobile.CustomControl.CameraPreview> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                // Unsubscribe
                cameraPreview.Click -= OnCameraPreviewClicked;
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    cameraPreview = new CameraPreview(this.Context);
                    SetNativeControl(cameraPreview);
                }

                // The element's Camera value is cast to an Android camera id, so each new element
                // opens its camera afresh on the existing native view.
                Control.Preview = Camera.Open((int)e.NewElement.Camera);

                // Subscribe
                cameraPreview.Click += OnCameraPreviewClicked;
            }
            // New element events are subscribed here and the old element's are removed below, so a
            // replaced element no longer triggers captures on this renderer.
            if (e.NewElement != null)
            {
                customCamera = e.NewElement;
                e.NewElement.OnTakePhoto += NewElement_OnTakePhoto;
                e.NewElement.RetakePhoto += NewElement_RetakePhoto;
            }

            if (e.OldElement != null)
            {
                e.OldElement.OnTakePhoto -= NewElement_OnTakePhoto;
                e.OldElement.RetakePhoto -= NewElement_RetakePhoto;
            }
        }

        private void NewElement_RetakePhoto(object sender, EventArgs e)
        {
            // Android stops the preview after a picture is taken, so a retake restarts it and
            // records that in IsPreviewing.
            cameraPreview.Preview.StartPreview();
            cameraPreview.IsPreviewing = true;
        }

        private void NewElement_OnTakePhoto(object sender, EventArgs e)
        {
            // This renderer acts as shutter, raw and JPEG callback, so OnPictureTaken can be
            // called for both the raw and the JPEG stage.
            cameraPreview.Preview.TakePicture(this, this, this);
        }

        void OnCameraPreviewClicked(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the camera held by the native view's Preview before the base renderer
                // disposes the rest.
                Control.Preview.Release();
            }

            base.Dispose(disposing);
        }

        void Camera.IPictureCallback.OnPictureTaken(byte[] data, Camera camera)
        {
            Java.IO.FileOutputStream outStream = null;
            Java.IO.File file = Android.OS.Environment.ExternalStorageDirectory;

            // Calls that carry no image bytes, as the raw stage may, are skipped.
            if (data != null)
            {
                try
                {
                    // The file name is a fixed prefix plus the local time formatted to the second,
                    // placed in the external storage root.
                    string path = file + "/BKK_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                    outStream = new Java.IO.FileOutputStream(path);
                    Java.IO.File filemy = new Java.IO.File(path);
                    Bitmap bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                    ExifInterface exif = new ExifInterface(filemy.ToString());
                    // A missing orientation tag counts as "0"; values 6, 8 and 3 map to 90, 270
                    // and 180 degrees, and any other value leaves the bitmap as is.
                    string orientation = exif.GetAttribute(ExifInterface.TagOrientation) ?? "0";
                    if (orientation.Equals("6", StringComparison.InvariantCultureIgnoreCase))
                    {
                        bitmap = rotate(bitmap, 90);
                    }
                    else if (orientation.Equals("8", StringComparison.InvariantCultureIgnoreCase))
                    {
                        bitmap = rotate(bitmap, 270);
                    }
                    else if (orientation.Equals("3", StringComparison.InvariantCultureIgnoreCase))
                    {
                        bitmap = rotate(bitmap, 180);
                    }
                    else if (orientation.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // With orientation "0", front camera pictures are turned 270 degrees and
                        // back camera pictures stay unrotated.
                        if (customCamera.Camera == CameraOptions.Front)
                            bitmap = rotate(bitmap, 270);
                    }

                    var stream = new MemoryStream();

                    int quality = 70;
                    Bitmap compressedbitmap = null;

                    if (bitmap.Width > 1000)
                    {
                        // Wide images are halved on both sides, so 4000 by 3000 becomes 2000 by
                        // 1500; images 1000 wide or less keep their size.
                        compressedbitmap = Bitmap.CreateScaledBitmap(bitmap, bitmap.Width * 5 / 10, bitmap.Height * 5 / 10, false);
                    }
                    else 
                    {
                        compressedbitmap = bitmap;
                    }

                    bool compress = compressedbitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
                    var bytes = stream.ToArray();
                    string pic64 = Convert.ToBase64String(bytes);

                    int length = pic64.Length;

                    // Base64 adds a third to the byte count, so the 500000-character limit is
                    // about 375000 JPEG bytes. Each pass lowers quality by 2 from 70 (70, 68, 66
                    // and so on) and compresses again until the string fits.
                    while (length >= 500000)
                    {
                        quality -= 2;

                        stream = new MemoryStream();

                        compressedbitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);

                        bytes = stream.ToArray();
                        pic64 = Convert.ToBase64String(bytes);
                        length = pic64.Length;
                    }

                    // The file receives the original camera bytes, not the rotated or recompressed
                    // copy.
                    outStream.Write(data);
                    outStream.Close();

                    // Only the processed Base64 copy goes back to the element, and PhotoTook runs
                    // after Photo64 is set.
                    if(customCamera != null)
                    {
                        customCamera.Photo64 = pic64;
                        customCamera.PhotoTook();
                    }
                }
                catch (Java.IO.FileNotFoundException e)
                {
                    Console.Out.WriteLine(e.Message);
                }
                catch (Java.IO.IOException e)
                {
                    Console.Out.WriteLine(e.Message);
                }
            }
        }
        /// <summary>
        /// Rotates by degree for either camera; only the front camera's picture is mirrored
        /// horizontally about the bitmap's center.
        /// </summary>
        public Bitmap rotate(Bitmap bitmap, int degree)
        {
            int w = bitmap.Width;
            int h = bitmap.Height;
            Matrix mtx = new Matrix();

            mtx.SetRotate(degree);

            if (customCamera.Camera == CameraOptions.Front)
            {
                // PostScale comes after the rotation set above, so the mirror acts on the already
                // rotated image.
                mtx.PostScale(-1, 1, bitmap.Width / 2f, bitmap.Height / 2f);
            }

            // The matrix is applied to the full bitmap with filtering; a 90 or 270 degree turn
            // swaps the result's width and height.
            return Bitmap.CreateBitmap(bitmap, 0, 0, w, h, mtx, true);
        }

        void Camera.IPreviewCallback.OnPreviewFrame(byte[] bytes, Camera camera)
        {
        }

        void Camera.IShutterCallback.OnShutter()
        {
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                this.camera = Camera.Open();

                var parameters = camera.GetParameters();
                // Requests JPEG pictures at quality 100 before the preview starts.
                parameters.PictureFormat = Android.Graphics.ImageFormatType.Jpeg;
                parameters.JpegQuality = 100;
                camera.SetParameters(parameters);

                camera.SetPreviewCallback(this);
                // Lock claims the camera before SetPreviewDisplay binds it to the surface; an
                // IOException from binding is swallowed and leaves no preview running.
                camera.Lock();
                camera.SetPreviewDisplay(holder);
                camera.StartPreview();
            }
            catch (Java.IO.IOException) { }
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            // The camera must have been opened in SurfaceCreated first, since the field is null
            // until then.
            this.camera.Unlock();
            this.camera.StopPreview();
            this.camera.Release();
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format f, int i, int j) { }
    }
}
