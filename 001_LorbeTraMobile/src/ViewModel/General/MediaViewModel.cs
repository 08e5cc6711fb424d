/*
 * Holds a single image URL as a bindable item with woven change notification.
 */
using PropertyChanged;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.General
{
    [AddINotifyPropertyChangedInterface]
    public class MediaViewModel
    {
        public string ImageUrl { get; set; }
    }
}
