/*
 * Page code-behind that hands its XAML image and tab view out through public fields, and runs one
 * of two page-model commands whenever the selected tab changes.
 */
using LorbeTra.Mobile.PageModel.Voucher;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Voucher
{        
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPromotionsPage : ContentPage
    {

        public Image _refreshImage;
        public SfTabView _promoTab;

        public AllPromotionsPage()
        {
            InitializeComponent();
            // Copied only after InitializeComponent, which creates the XAML-named elements; read
            // earlier, these fields would be null.
            _refreshImage = RefreshImage;
            _promoTab = promoTab;
        }


        private void promoTab_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            var currentBinding = this.BindingContext as AllPromotionsPageModel;
            // If the binding context is not this page model, tab changes do nothing.
            if (currentBinding != null)
            {
                // Tab 0 runs LoadMyromosCommand; every other index, e.g. 1 or 2, runs
                // LoadRedeemVoucherCommand.
                if ((sender as SfTabView).SelectedIndex == 0)
                {
                    currentBinding.LoadMyromosCommand.Execute(null);
                }
                else
                {
                    currentBinding.LoadRedeemVoucherCommand.Execute(null);
                }
            }
        }
    }
}
