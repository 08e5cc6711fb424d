/*
 * Code-behind for a Xamarin.Forms page whose only work is building the layout declared in its
 * XAML.
 */
using FreshMvvm;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HostIntroPage : ContentPage
    {
        public HostIntroPage()
        {
            // Without this call the controls declared in XAML are never created and the page stays
            // empty.
            InitializeComponent();
        }
    }
}
