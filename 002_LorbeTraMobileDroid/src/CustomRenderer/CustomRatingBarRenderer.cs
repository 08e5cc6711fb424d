/*
 * Renders a CustomRatingBar element as a native Android RatingBar with whole-star steps, a gray
 * empty-star layer and the element's fill color. The native bar is built once, when the first
 * element arrives. User changes reach the element through OnRatingChanged unless it is read-only.
 * Later Rating property changes are pushed to the native bar, which is then tinted again.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using LorbeTra.Mobile.CustomControl;
using LorbeTra.Mobile.Droid.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomRatingBar), typeof(CustomRatingBarRenderer))]

namespace LorbeTra.Mobile.Droid.CustomRenderer
{
  
    public class CustomRatingBarRenderer : ViewRenderer<CustomRatingBar, RatingBar>
    {
        private CustomRatingBar element;
        private RatingBar ratingBar;
        private Context _context;

        public CustomRatingBarRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomRatingBar> e)
        {
            if (e.NewElement == null)
                return;

            element = Element;
            
            base.OnElementChanged(e);
            

            // An existing Control means the bar was built for an earlier element, so it is not
            // rebuilt; only the element field above is updated.
            if (e.NewElement == null || Control != null)
                return;

            SetStars();
        }

        public void SetStars()
        {
            var ratingBarStyle = element.IsSmallStyle ? global::Android.Resource.Attribute.RatingBarStyleSmall : 
                global::Android.Resource.Attribute.RatingBarStyle;

            // StepSize 1 limits ratings to whole stars; NumStars and Rating come from the element
            // at build time only.
            ratingBar = new RatingBar(_context, null, ratingBarStyle)
            {
                StepSize = 1f,
                NumStars = element.MaxStars,
                Rating = element.Rating,
            };

            RegisterEvents(element.IsReadonly);

            // Layer 0 of the progress drawable is the empty-star background and layer 2 the filled
            // progress.
            LayerDrawable stars = (LayerDrawable)ratingBar.ProgressDrawable;
            SetDefaultColor(stars);
            SetFillColor(stars);

            SetNativeControl(ratingBar);
        }

        private void RegisterEvents(bool isReadOnly)
        {

            // Removing the handler first keeps it attached at most once, whatever the previous
            // state.
            ratingBar.RatingBarChange -= Control_RatingBarChange;

            if (!isReadOnly)
            {
                ratingBar.RatingBarChange += Control_RatingBarChange;
            }
        }

        private void SetFillColor(LayerDrawable drawable)
        {
            // On API 21 and later the whole layered drawable is tinted; older versions color only
            // the filled layer with a SrcAtop filter.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(drawable, element.FillColor.ToAndroid());
            }
            else
            {
                var tintDrawable = drawable.GetDrawable(2);
                tintDrawable.SetColorFilter(element.FillColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
            }
        }

        private void SetDefaultColor(LayerDrawable drawable)
        {
            var tintDrawable = drawable.GetDrawable(0);
            tintDrawable.SetColorFilter(Android.Graphics.Color.Gray, PorterDuff.Mode.SrcAtop);
        }

        private void Control_RatingBarChange(object sender, RatingBar.RatingBarChangeEventArgs e)
        {
            element.OnRatingChanged(e.Rating);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(CustomRatingBar.RatingProperty.PropertyName))
            {

                // The handler is attached while the new rating is set, so the native change event
                // fires and OnRatingChanged receives the value even for read-only bars; the
                // read-only setting is applied again afterwards.
                RegisterEvents(false);
                ratingBar.Rating = element.Rating;
                RegisterEvents(element.IsReadonly);

                SetFillColor((LayerDrawable)ratingBar.ProgressDrawable);

            }

        }
    }
}
