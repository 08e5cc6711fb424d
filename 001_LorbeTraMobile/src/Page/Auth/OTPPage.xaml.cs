/*
 * Drives a four-box one-time-code entry: each text change asks the bound OTPPageModel to recheck
 * whether the code can be submitted, then moves focus to the next box. Backspace handlers step
 * focus back one box.
 */
using System;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPPage : ContentPage
    {
        public OTPPage()
        {
            InitializeComponent();
        }

        void entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var entry = sender as Entry;
            // If BindingContext is not an OTPPageModel, validation is skipped but focus still
            // advances.
            var bindingContext = base.BindingContext as OTPPageModel;
            if (bindingContext != null)
            {
                bindingContext.CheckValidToSubmit();
            }
            // Deleting text gives empty NewTextValue, so focus stays put; entry3 has no case, so
            // the last box keeps focus.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                switch (entry.ClassId)
                {
                    case "entry":
                        entry1.Focus();
                        break;
                    case "entry1":
                        entry2.Focus();
                        break;
                    case "entry2":
                        entry3.Focus();
                        break;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press.
            return PopupUtils.CheckIsALoadingPopup();
        }

        /// <summary>
        /// The first box has no earlier box to return to.
        /// </summary>
        void entry_OnBackspace(object sender, EventArgs e)
        {
        }

        void entry1_OnBackspace(object sender, EventArgs e)
        {
            entry.Focus();
        }

        void entry2_OnBackspace(object sender, EventArgs e)
        {
            entry1.Focus();
        }

        void entry3_OnBackspace(object sender, EventArgs e)
        {
            entry2.Focus();
        }
    }
}
