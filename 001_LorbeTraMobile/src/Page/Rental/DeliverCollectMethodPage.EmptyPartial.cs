using FreshMvvm;
using LorbeTra.Mobile.PageModel.Rental;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class DeliverCollectMethodPage : ContentPage
    {
        
    }
}
