/*
 * Shows a popup whose closing completes a task with a bool result. OnAppearing creates a fresh
 * completion source and binds the page to itself. The button sets ReturnResult to true and pops
 * the popup. OnDisappearing then completes PopupClosedTask with ReturnResult.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarAnglePopupPage : PopupPage
    {
        TaskCompletionSource<bool> _taskCompletionSource;
        bool _returnResult;
        string image;


        /// <summary>
        /// Read this only after OnAppearing has run, because the completion source is null until
        /// then.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public bool ReturnResult
        {
            get { return _returnResult; }
            set
            {
                if (_returnResult == value)
                    return;

                _returnResult = value;
                OnPropertyChanged();
            }
        }
        public string Image
        {
            get { return image; }
            set
            {
                if (string.Equals(image, value, StringComparison.Ordinal))
                    return;

                image = value;
                OnPropertyChanged();
            }
        }

        // Constructor containing markup and XAML initialization
        public CarAnglePopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ContentGrid.WidthRequest = PopupPageSize.MediumWidth;
            _taskCompletionSource = new TaskCompletionSource<bool>();
            // Binding to the page itself lets the XAML bind directly to Image and ReturnResult.
            BindingContext = this;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Each appearance gets its own source, so this completes that appearance's task once
            // with the current ReturnResult.
            _taskCompletionSource?.SetResult(ReturnResult);
        }
        public async void Button_Clicked(object sender, EventArgs e)
        {
            // This is set before popping because the pop triggers OnDisappearing, which reads
            // ReturnResult.
            ReturnResult = true;
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
