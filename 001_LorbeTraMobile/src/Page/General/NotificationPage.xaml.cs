/*
 * Code-behind for a Xamarin.Forms page whose content is declared entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        public NotificationPage()
        {
            // Builds the XAML-declared controls; any named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
