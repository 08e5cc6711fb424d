/*
 * Builds the page from its XAML layout and binds it to the page model passed in.
 */
using LorbeTra.Mobile.PageModel.OwnerEarning;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    public partial class OwnerEarningPage :ContentPage
    {
        public OwnerEarningPage(OwnerEarningPageModel pageModel)
        {
            InitializeComponent();
            // Bindings declared in the page's XAML resolve their paths against this page model.
            base.BindingContext = pageModel;
        }
    }
}
