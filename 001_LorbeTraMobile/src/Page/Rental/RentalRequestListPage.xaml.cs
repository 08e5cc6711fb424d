using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RentalRequestListPage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads the XAML; list and pull-to-refresh behaviour live in the markup.
        /// </summary>
        public RentalRequestListPage()
        {
            // Must run first so named XAML elements exist before any later use.
            InitializeComponent();
            // The XAML's item template is empty; the request card is built in code.
            requestLV.ItemTemplate = LoadDataTemplate();
        }
    }
}
