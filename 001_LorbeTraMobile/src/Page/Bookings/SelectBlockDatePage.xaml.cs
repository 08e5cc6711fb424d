/*
 * Defines a list cell, not a page, whose constructor builds its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectBlockDatePage : ViewCell
    {
        public SelectBlockDatePage()
        {
            InitializeComponent();
        }
    }
}
