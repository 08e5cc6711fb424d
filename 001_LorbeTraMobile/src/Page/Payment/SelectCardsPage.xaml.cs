/*
 * Code-behind for a XAML page that only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCardsPage
    {
        public SelectCardsPage()
        {
            // Builds the controls declared in XAML; nothing on the page exists before this.
            InitializeComponent();
        }
    }
}
