/*
 * Profile page that, once built, fills six named XAML labels with icon-font characters from the
 * shared glyph constants, so those labels display icons.
 */
using LorbeTra.Mobile.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Profiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        public UserProfilePage()
        {
            // This must run first, because the named label fields are assigned only while the XAML
            // loads.
            InitializeComponent();

            labelWebsite.Text = Staticfile.IconFont.Web;
            labelFacebook.Text = Staticfile.IconFont.FacebookMessenger;

            // LabelEmail shows the same Web glyph as labelWebsite above.
            LabelEmail.Text = Staticfile.IconFont.Web;
            LabelPhone.Text = Staticfile.IconFont.Phone;

            // LabelGoogle and LabelFacebook are separate fields from the lowercase labelWebsite
            // and labelFacebook, since C# names are case-sensitive.
            LabelGoogle.Text = Staticfile.IconFont.Google;
            LabelFacebook.Text = Staticfile.IconFont.FacebookMessenger;
        }
    }
}
