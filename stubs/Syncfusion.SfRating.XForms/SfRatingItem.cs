// Stand-in for Syncfusion.SfRating.XForms.SfRatingItem: the views a rating shows for one rated and one unrated star.
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRatingItem : BindableObject
    {
        public static readonly BindableProperty SelectedViewProperty =
            BindableProperty.Create(nameof(SelectedView), typeof(View), typeof(SfRatingItem), null);

        public static readonly BindableProperty UnSelectedViewProperty =
            BindableProperty.Create(nameof(UnSelectedView), typeof(View), typeof(SfRatingItem), null);

        public View SelectedView
        {
            get => (View)GetValue(SelectedViewProperty);
            set => SetValue(SelectedViewProperty, value);
        }

        public View UnSelectedView
        {
            get => (View)GetValue(UnSelectedViewProperty);
            set => SetValue(UnSelectedViewProperty, value);
        }
    }
}
