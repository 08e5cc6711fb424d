/*
 * Gives every Xamarin.Forms Editor on Android a transparent background by replacing the native
 * EditText's default background, including its underline, with a GradientDrawable filled with
 * transparent.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using LorbeTra.Mobile.CustomControl;
using LorbeTra.Mobile.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(CustomEditorRenderer))]
namespace LorbeTra.Mobile.Droid.CustomRenderer
{
    [Obsolete]
    public class CustomEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                var gd = new GradientDrawable();
                gd.SetColor(Android.Graphics.Color.Transparent.ToArgb());

                // Runs only once the native control exists, after the base renderer has set it up.
                Control.SetBackgroundDrawable(gd);
            }
        }
    }
}
