/*
 * Code-behind for a car filter page: it builds the XAML view, makes a new FilterCarViewModel the
 * binding context, and its two switch handlers keep the per-hour and per-day flags opposite.
 */
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvanceFilterPage : ContentPage
    {
        public FilterCarViewModel viewModel;
        public AdvanceFilterPage()
        {
            InitializeComponent();
            viewModel = new FilterCarViewModel();
            BindingContext = viewModel;
        }

        private void PerHourOnlySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Acts only when the binding context is an AdvanceFilterPageModel; otherwise the flags
            // stay unchanged.
            if (BindingContext is PageModel.Cars.AdvanceFilterPageModel model)
            {
                // Each flag is set to the opposite of this one, so exactly one stays true; e.g.
                // PerHourOnly false makes PerDayOnly true.
                if (model.PerHourOnly)
                {
                    model.PerDayOnly = false;
                }
                else if (!model.PerHourOnly)
                {
                    model.PerDayOnly = true;
                }
            }
        }

        private void PerDayOnlySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (BindingContext is PageModel.Cars.AdvanceFilterPageModel model)
            {
                // Same rule as the per-hour handler, with the two flags swapped.
                if (model.PerDayOnly)
                {
                    model.PerHourOnly = false;
                }
                else if (!model.PerDayOnly)
                {
                    model.PerHourOnly = true;
                }
            }
        }
    }
}
