/*
 * One selectable extension option in a list, whose tap is handed up to the rental-extension page
 * model. Fody's AddINotifyPropertyChangedInterface weaves change notification into the setters, so
 * changing BorderColor or TextColor after binding updates the view.
 */
using PropertyChanged;
using System.ComponentModel;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Trips
{
    [AddINotifyPropertyChangedInterface]
    public class PeriodExtensionViewModel : INotifyPropertyChanged
    {
        public int Id { get; set; }
        public string Display { get; set; }
        public decimal Price { get; set; }
        public int ExtensionMinute { get; set; }
        public Color BorderColor { get; set; } = Utils.GetSecondaryEntryBorderColor();
        public Color TextColor { get; set; } = Utils.GetPrimaryTextColor();
        public ICommand SelectPeriodCommand { get; set; }

        public PeriodExtensionViewModel()
        {
            // Selection reaches ExtendRentalPeriodPageModel only when the root is a NavigationPage
            // whose current page is ExtendRentalPeriodPage with that model as its binding context;
            // in any other state the tap does nothing. The item passes itself as the command
            // parameter.
            SelectPeriodCommand = new Command(() =>
            {
                if (Xamarin.Forms.Application.Current.MainPage is NavigationPage)
                {
                    var currentPage = ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

                    if (currentPage is ExtendRentalPeriodPage)
                    {
                        var model = currentPage.BindingContext as ExtendRentalPeriodPageModel;
                        model?.SelectPeriodCommand.Execute(this);
                    }
                }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
