/*
 * Declares a Xamarin.Forms page whose XAML layout is compiled at build time and loaded when
 * constructed.
 */
namespace LorbeTra.Mobile.Page.Rental
{
    using global::Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CaptureLicensePage : global::Xamarin.Forms.ContentPage
    {        
        public CaptureLicensePage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            this.InitializeComponent();
        }
    }
}
