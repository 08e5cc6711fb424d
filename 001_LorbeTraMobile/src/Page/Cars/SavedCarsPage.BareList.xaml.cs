/*
 * Adds to the SavedCarsPage partial class a handler for Syncfusion list view item taps, which
 * takes no action when called.
 */
using System;
using Syncfusion.ListView.XForms;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    public partial class SavedCarsPage : ContentPage
    {
        void SavedCarsLV_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
        }
    }
}
