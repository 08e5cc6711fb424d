/*
 * Code-behind for a compiled XAML content page that does nothing beyond loading the layout its
 * markup declares.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Point = System.Drawing.Point;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainProfilePage : ContentPage
    {
        public MainProfilePage()
        {
            // Builds the controls from the paired XAML; skipping this call leaves the page empty.
            InitializeComponent();
        }
    }
}
