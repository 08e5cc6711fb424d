/*
 * Shows short or long toast messages from any thread and keeps at most one toast from this service
 * on screen. Both methods post the work to the main looper, cancel the previous toast and build a
 * new one on the current activity. On Android 10 and earlier they restyle it with a black
 * background and white text. Every failure is swallowed, so a call that cannot show a toast does
 * nothing.
 */
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Views;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Android.Graphics;
using Plugin.CurrentActivity;

namespace LorbeTra.Mobile.Droid.Services
{

    public class ToastMessageService : IToastMessage
    {
        /// <summary>
        /// Last toast shown, read and replaced only inside the main-thread callbacks, so cancelling
        /// and replacing never overlap.
        /// </summary>
        private Toast _toast;
        public void ShowLongToast(string message)
        {
            try
            {
                // Posting to the main looper lets callers on background threads show toasts, which
                // must be created on the UI thread.
                using (Handler mainHandler = new Handler(Looper.MainLooper))
                {
                    mainHandler.Post(new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            if (_toast != null)
                            {
                                _toast.Cancel();
                            }
                            //Application context cant create Toast. Fetching Current activity context instead.
                            Activity context = CrossCurrentActivity.Current.Activity;
                            _toast = Toast.MakeText(context, message, ToastLength.Long);
                            // Restyling is limited to Android 10 and earlier because later
                            // versions give no View for a text toast.
                            if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.Q) //old devices
                            {
                                View toastView = _toast.View;
                                // SrcIn paints the background's shape solid black while keeping
                                // its outline.
                                toastView.Background.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
                                LinearLayout toastLayout = toastView as LinearLayout;
                                // Every child of the default toast layout is treated as a TextView
                                // and given white text.
                                for (int i = 0; i < toastLayout.ChildCount; i++)
                                {
                                    TextView toastTV = toastLayout.GetChildAt(i) as TextView;
                                    toastTV.SetTextColor(Color.White);
                                }
                            }
                            _toast.Show();
                        }
                        catch (System.Exception) {  }
                    }));
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Follows the same steps as ShowLongToast but with the short duration.
        /// </summary>
        public void ShowShortToast(string message)
        {
            try
            {
                using (Handler mainHandler = new Handler(Looper.MainLooper))
                {
                    mainHandler.Post(new Java.Lang.Runnable(() =>
                    {
                        try
                        {
                            if (_toast != null)
                            {
                                _toast.Cancel();
                            }
                            //Application context cant create Toast. Fetching Current activity context instead.
                            Activity context = CrossCurrentActivity.Current.Activity;
                            _toast = Toast.MakeText(context, message, ToastLength.Short);
                            if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.Q) //old devices
                            {
                                View toastView = _toast.View;
                                toastView.Background.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
                                LinearLayout toastLayout = toastView as LinearLayout;
                                for (int i = 0; i < toastLayout.ChildCount; i++)
                                {
                                    TextView toastTV = toastLayout.GetChildAt(i) as TextView;
                                    toastTV.SetTextColor(Color.White);
                                }
                            }
                            _toast.Show();
                        }
                        catch (System.Exception) { }                       
                    }));
                }
            }
            catch (System.Exception) { }
        }
    }
}
