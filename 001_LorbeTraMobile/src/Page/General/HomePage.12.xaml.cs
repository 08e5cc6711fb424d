using FreshMvvm;
using LorbeTra.Mobile.Core;
using LorbeTra.Mobile.Core.Dependencies;
using LorbeTra.Mobile.Helper;
using LorbeTra.Mobile.Model.models.rental;
using LorbeTra.Mobile.Page.Info;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.ViewModel.Info;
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
