/*
 * Gives the page a parameterless constructor that builds its layout from compiled XAML.
 */
using LorbeTra.Mobile.Page.Popup;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerCarDetails1Page
    {

        public OwnerCarDetails1Page()
        {
            // Creates the controls declared in the XAML; its named element fields stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
