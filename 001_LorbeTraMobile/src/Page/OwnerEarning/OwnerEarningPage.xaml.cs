using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerEarningPage : ContentPage
    {
        /// <summary>
        /// Code-behind loads the XAML and gives the transaction list its row template.
        /// </summary>
        public OwnerEarningPage()
        {
            // Builds the controls declared in the XAML; must run before touching named elements.
            InitializeComponent();
            TransactionsCV.ItemTemplate = CreateTransactionItemTemplate();
        }

    }
}
