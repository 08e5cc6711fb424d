/*
 * Shows a popup page whose bindings read its own Title, Desc and QR string properties. Each setter
 * raises a change notification only when the new value differs by ordinal comparison. While the
 * popup is shown it saves the screen brightness, raises it to 0.9, and restores the saved value on
 * disappearing.
 */
using Rg.Plugins.Popup.Pages;
using System;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralCodeQrPopupPage : PopupPage
    {
        public ReferralCodeQrPopupPage()
        {
            InitializeComponent();
            // XAML bindings resolve against this page's own properties rather than a separate view
            // model.
            BindingContext = this;
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                // Assigning an equal string, or null over null, returns early without notifying
                // bindings.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set
            {
                if (string.Equals(_desc, value, StringComparison.Ordinal))
                    return;

                _desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        private string _qr;
        public string QR
        {
            get { return _qr; }
            set
            {
                if (string.Equals(_qr, value, StringComparison.Ordinal))
                    return;

                _qr = value;
                OnPropertyChanged(nameof(QR));
            }
        }

        /// <summary>
        /// Stays 0 until OnAppearing runs, so restoring before that would darken the screen.
        /// </summary>
        private float userBrightness;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The current level is read before it is changed, so the value restored later is the
            // user's own setting.
            userBrightness = DependencyService.Get<IBrightnessService>().GetBrightness();
            DependencyService.Get<IBrightnessService>().SetBrightness(0.9f);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<IBrightnessService>().SetBrightness(userBrightness);
        }
    }
}
