/*
 * Code-behind for a XAML content page that only loads its compiled markup and has no logic of its
 * own.
 */
using LorbeTra.Mobile.Resources;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockTimeListPage : ContentPage
    {
        public BlockTimeListPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
