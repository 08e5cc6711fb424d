using System;
using Syncfusion.ListView.XForms;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavedCarsPage : ContentPage
    {
        /// <summary>
        /// Builds the bookmarked-cars page; the XAML template binds remove and rush taps to the
        /// list's BindingContext, so that context must expose RemoveSavedCarCommand and
        /// RushCommand.
        /// </summary>
        public SavedCarsPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // A failing InitializeComponent is only logged, so the page still opens, possibly
                // without its list.
                ViewModel.Debug.WriteLine(e);
            }
        }

        void SavedCarsLV_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
        }
    }
}
