/*
 * Gives the page a parameterless constructor that builds its XAML layout, which the
 * XamlCompilation attribute compiles at build time.
 */
using Localization;
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingSummaryPage : ContentPage
    {
        #region Constructors

        public BookingSummaryPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }

        #endregion
    }
}
