/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled ahead of time and loaded by
 * the constructor.
 */
using FreshMvvm;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel.Rental;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterUploadDamagedPhotoPage : ContentPage
    {
        public RenterUploadDamagedPhotoPage()
        {
            // Builds the controls declared in the XAML, so any named element stays null until this
            // call returns.
            InitializeComponent();
        }
	}
}
