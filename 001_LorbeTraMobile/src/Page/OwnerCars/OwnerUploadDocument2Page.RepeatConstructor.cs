/*
 * Builds the page from compiled XAML and shares the current main page's binding context.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerUploadDocument2Page : ContentPage
    {
        public OwnerUploadDocument2Page()
        {
            InitializeComponent();
            // Read once here, so MainPage must already exist.
            BindingContext = Application.Current.MainPage.BindingContext;
        }
    }
}
