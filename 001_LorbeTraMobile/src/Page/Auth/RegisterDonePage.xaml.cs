/*
 * A Xamarin.Forms page whose layout comes from its compiled XAML markup.
 */
namespace LorbeTra.Mobile.Page.Auth
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class RegisterDonePage : ContentPage
    {
        public RegisterDonePage()
        {
            // Builds the controls declared in XAML; without this call the page stays empty.
            this.InitializeComponent();
        }
    }
}
