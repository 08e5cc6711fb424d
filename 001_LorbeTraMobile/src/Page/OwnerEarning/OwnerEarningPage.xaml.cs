using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerEarningPage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads the XAML; screen behaviour lives elsewhere.
        /// </summary>
        public OwnerEarningPage()
        {
            // Builds the controls declared in the XAML; must run before touching named elements.
            InitializeComponent();
        }

    }
}
