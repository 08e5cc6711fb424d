/*
 * Partial page class that only loads its compiled XAML layout when constructed, with no further
 * setup.
 */
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerCarListPage : ContentPage  
    {
        public OwnerCarListPage()
        {
            InitializeComponent();
        }
    }
}
