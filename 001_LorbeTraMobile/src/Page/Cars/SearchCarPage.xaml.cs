/*
 * Code-behind for a car search page that pauses shared FFImageLoading image work while its
 * Syncfusion list view flings and resumes it once scrolling stops.
 */
using FFImageLoading;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchCarPage : ContentPage
    {
        public SearchCarPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only Idle and Fling change the pause flag, so other scroll states keep whatever was set
        /// last; loading paused by a fling stays paused until the list goes idle.
        /// </summary>
        private void SavedCarsLV_ScrollStateChanged(object sender, ScrollStateChangedEventArgs scrollArgs)
        {
            switch (scrollArgs.ScrollState)
            {
                case Syncfusion.ListView.XForms.ScrollState.Idle: ImageService.Instance.SetPauseWork(false); break;
                case Syncfusion.ListView.XForms.ScrollState.Fling: ImageService.Instance.SetPauseWork(true); break;
            }
        }
    }
}
