using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.Bookings;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingRequirementPage : ContentPage
    {
        /// <summary>
        /// These fields default to null, so each must be assigned before any of its members are
        /// used.
        /// </summary>
        private RadioButton pickupRB;
        private RadioButton deliveryRB;
        private RadioButton selfReturn;
        private RadioButton returnDeliveryRB;
        private Grid PickupAddressField;
        private Grid ReturnAddressField;
    }
}
