/*
 * A popup page that shows a changeable loading message: LoadingText raises change notifications,
 * and once the page appears it becomes its own binding source.
 */
using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopupPage : PopupPage
    {
        private string loadingText;
        public string LoadingText
        {
            get => loadingText;
            set
            {
                // Assigning the same text again raises no notification.
                if (loadingText == value)
                    return;
                loadingText = value;
                OnPropertyChanged();
            }
        }

        public LoadingPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Makes the page its own binding source, so LoadingText feeds the page's bindings.
            this.BindingContext = this;
        }
    }
}
