/*
 * Content page with no code-behind logic; its layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePicturesPage : ContentPage
    {
        public MorePicturesPage()
        {
            // Builds the XAML-defined visual tree; named elements are null before this call.
            InitializeComponent();
        }
    }
}
