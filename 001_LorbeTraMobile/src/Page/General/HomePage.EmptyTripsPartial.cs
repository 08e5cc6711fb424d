using FreshMvvm;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
        
    }
}
