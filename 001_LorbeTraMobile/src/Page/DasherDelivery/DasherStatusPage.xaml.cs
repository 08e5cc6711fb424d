/*
 * Builds the page from its compiled XAML, then exposes one of its Image elements through a public
 * field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.DasherDelivery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DasherStatusPage : ContentPage
    {
        public DasherStatusPage()
        {
            InitializeComponent();
            // Copied only after InitializeComponent has created the page's XAML elements.
            _downArrow = downArrow;
        }
        public Image _downArrow;
    }
}
