using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.ViewModel.Cars;
using FreshMvvm;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class ListGuestProfilePage : ContentPage
    {
       

    }
}
