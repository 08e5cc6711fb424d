/*
 * Extends the Android entry renderer for OTPCustomEntry so a backspace pressed on an empty field
 * reaches the shared element. DispatchKeyEvent checks each key-down of Delete, and when the native
 * text is null, empty or whitespace it calls OnBackspacePressed on the element. The key event
 * still goes to the base renderer in every case.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text;
using Android.Views;
using LorbeTra.Mobile.CustomControl;
using LorbeTra.Mobile.Droid.CustomRenderer;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(OTPCustomEntry), typeof(OTPCustomEntryRenderer))]
namespace LorbeTra.Mobile.Droid.CustomRenderer
{
    public class OTPCustomEntryRenderer : EntryRenderer
    {
        public OTPCustomEntryRenderer(Context context) : base(context)
        {
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down && e.KeyCode == Keycode.Del)
            {
                if (string.IsNullOrWhiteSpace(Control.Text))
                {
                    // The cast holds because this renderer is exported only for OTPCustomEntry.
                    var parent = (OTPCustomEntry)Element;

                    parent.OnBackspacePressed();
                }
            }

            return base.DispatchKeyEvent(e);
        }

        protected override void OnElementChanged(global::Xamarin.Forms.Platform.Android.ElementChangedEventArgs<global::Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
        }
    }
}
