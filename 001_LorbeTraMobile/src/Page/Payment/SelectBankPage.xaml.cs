/*
 * Declares a Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
namespace LorbeTra.Mobile.Page.Payment
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectBankPage : ContentPage
    {
        public SelectBankPage()
  #region Constructor
        {
            // Builds the page from its XAML; without this call the page stays empty.
            this.InitializeComponent();
        }
#endregion
    }
}
