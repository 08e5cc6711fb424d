/*
 * Recalculates a fuel claim's total on a renter claim page as the user leaves an entry, and
 * recolours the entry's rounded border by focus state. Both handlers act only on entries placed
 * directly inside a PancakeView.
 */
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterClaimFuelPage : ContentPage
    {
        public RenterClaimFuelPage()
        {
            InitializeComponent();
        }

        void Entry_Focused(object sender, FocusEventArgs e)
        {
            if (((sender as Entry)?.Parent) is PancakeView pancake)
                pancake.Border.Color = Utils.GetPrimaryButtonColor();
        }

        void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // An empty entry returns here, so its border keeps the focus colour and TotalClaim
            // keeps its previous value.
            if (string.IsNullOrEmpty((sender as Entry)?.Text))
                return;
            if (((sender as Entry).Parent) is PancakeView pancake)
                pancake.Border.Color = Utils.GetSecondaryEntryBorderColor();
            var vm = BindingContext as RenterClaimFuelPageModel;
            if (vm != null)
            {
                if (vm.PricePerLitre != null)
                {
                    if (vm.Litre != null)
                    {
                        // The total is set only when both values are present and positive;
                        // otherwise TotalClaim is left unchanged.
                        if(vm.PricePerLitre > 0)
                        {
                            if(vm.Litre > 0)
                            {
                                // For example, a price per litre of 1.50 with 40 litres gives 60,
                                // stored as "60.00".
                                decimal totalprice = (decimal)vm.PricePerLitre * decimal.Parse(vm.Litre.ToString());
                                if(totalprice > 0)
                                {
                                     vm.TotalClaim = totalprice.ToString("0.00");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
