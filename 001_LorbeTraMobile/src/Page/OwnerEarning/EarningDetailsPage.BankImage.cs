/*
 * Gives the earning details page a typed view of its binding context and a write-only setter that
 * shows a bank image from bytes.
 */
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.OwnerEarning;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    public partial class EarningDetailsPage : ContentPage
    {
        private new EarningDetailsPageModel Model => BindingContext as EarningDetailsPageModel;

        private byte[] bankImageSource
        {
            set
            {
                // The factory wraps the same bytes in a new stream each time the source is loaded.
                imgBank.Source = ImageSource.FromStream(() => 
                new System.IO.MemoryStream(value));
            }
        }

    }
}
