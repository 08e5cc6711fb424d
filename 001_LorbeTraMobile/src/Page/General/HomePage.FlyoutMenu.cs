using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.General;

namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : ContentPage
    {
    }

    /// <summary>
    /// With no explicit values, numbering starts at zero: Dashboard is 0 and MyTrip is 1.
    /// </summary>
    public enum FlyoutMenu
    {
        Dashboard,
        MyTrip
    }
}
