using FFImageLoading;
using FreshMvvm;
using Microsoft.AppCenter.Analytics;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class BlockTimeListPage : ContentPage
    {
    }
}
