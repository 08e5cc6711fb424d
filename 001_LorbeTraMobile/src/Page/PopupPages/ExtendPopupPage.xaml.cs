/*
 * Shows a popup that reports how many minutes were added, using the page itself as its binding
 * context. Setters skip equal values and otherwise raise property-change notifications.
 * MinutesAdded should be set before the popup appears, because OnAppearing builds Title from it
 * only once, and the button pops the popup with animation.
 */
using System;
using LorbeTra.Mobile.Resources.Language;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.PopupPages
{
    public partial class ExtendPopupPage : PopupPage
    {
        private string title;
        public string Title
        {
            get => this.title;
            set
            {
                // Ordinal comparison, so a change only in letter case still counts as a change and
                // notifies bindings.
                if (String.Equals(this.title, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.title = value;
                this.OnPropertyChanged(nameof(this.Title));
            }
        }

        private string message;
        public string Message
        {
            get => this.message;
            set
            {
                if (String.Equals(this.message, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.message = value;
                this.OnPropertyChanged(nameof(this.Message));
            }
        }

        /// <summary>
        /// Read once in OnAppearing, so changes made after the page appears do not update Title.
        /// </summary>
        private int minutesAdded;
        public int MinutesAdded
        {
            get => this.minutesAdded;
            set
            {
                if (this.minutesAdded == value)
                {
                    return;
                }

                this.minutesAdded = value;
                this.OnPropertyChanged(nameof(this.MinutesAdded));
            }
        }

        private string newEndTime;
        public string NewEndTime
        {
            get => this.newEndTime;
            set
            {
                if (String.Equals(this.newEndTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.newEndTime = value;
                this.OnPropertyChanged(nameof(this.NewEndTime));
            }
        }

        public ExtendPopupPage()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.ContentGrid.WidthRequest = PopupPageSize.LongWidth;
            // Makes XAML bindings resolve against this page's own properties instead of a separate
            // view model.
            this.BindingContext = this;
            // With MinutesAdded 15 this gives "+ 15 minutes"; with the default 0 it gives "+ 0
            // minutes".
            this.Title = "+ " + this.MinutesAdded + " minutes";
            // Falls back to an empty string when the localized resource is missing.
            this.Message = AppResources.ExtendSecDesc ?? "";
        }

        public async void Button_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
