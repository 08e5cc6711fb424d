/*
 * A confirmation popup that binds to its own properties and reports the user's choice to callers
 * through PopupClosedTask. The Yes button sets ReturnResult to true and closes the popup, and the
 * other button closes it without changing the result. OnAppearing creates a fresh completion
 * source, and OnDisappearing completes it with ReturnResult, so callers get false unless Yes was
 * pressed. GoMapCommand asks Utils to choose a navigation app and opens it with Location.
 */
using Rg.Plugins.Popup.Services;  
using System; 
using System.Threading.Tasks; 
using System.Windows.Input; 
using FreshMvvm; 
using Rg.Plugins.Popup.Pages; 
using Xamarin.Forms; 
using Xamarin.Forms.PancakeView; 
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Page.PopupPages 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendRentalPopupPage : PopupPage
    {
        private string _location;
        public string Location
        {
            get => _location;
            set
            {
                // Ordinal comparison, so only an exact character match skips the change
                // notification.
                if (string.Equals(_location, value, StringComparison.Ordinal))
                {
                    return;
                }

                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        private bool _returnResult;
        public bool ReturnResult
        {
            get => _returnResult;
            set
            {
                if (_returnResult == value)
                {
                    return;
                }

                _returnResult = value;
                OnPropertyChanged(nameof(ReturnResult));
            }
        }

        /// <summary>
        /// Created in OnAppearing, so reading PopupClosedTask before the page first appears
        /// dereferences null.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        private ICommand _goMapCommand;
        public ICommand GoMapCommand
        {
            get => _goMapCommand;
            set
            {
                if (Equals(_goMapCommand, value))
                {
                    return;
                }

                _goMapCommand = value;
                OnPropertyChanged(nameof(GoMapCommand));
            }
        }


        /// <summary>
        /// Guards GoMapCommand against repeated taps; starts true so the first tap is accepted.
        /// </summary>
        private bool _isPressEnabled = true;
        public bool IsPressEnabled
        {
            get => _isPressEnabled;
            set
            {
                if (_isPressEnabled == value)
                {
                    return;
                }

                _isPressEnabled = value;
                OnPropertyChanged(nameof(IsPressEnabled));
            }
        }
        
        private IPageModelCoreMethods _coreMethods;
        public IPageModelCoreMethods CoreMethods
        {
            get => _coreMethods;
            set
            {
                if (Equals(_coreMethods, value))
                {
                    return;
                }

                _coreMethods = value;
                OnPropertyChanged(nameof(CoreMethods));
            }
        }


        public ExtendRentalPopupPage()
        {
            InitializeComponent();
            // The async lambda makes this an async void delegate, so an exception from
            // GoMapPageAsync is not returned to the command's caller.
            GoMapCommand = new Command(async () => await GoMapPageAsync());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ContentGrid.WidthRequest = PopupPageSize.LongWidth;
            // A new source on each appearance, so a task read before an earlier showing is not the
            // one completed later.
            _taskCompletionSource = new TaskCompletionSource<bool>();

            // The XAML bindings resolve against this page's own properties, not a separate page
            // model.
            BindingContext = this;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null check skips completion if OnAppearing never ran.
            _taskCompletionSource?.SetResult(ReturnResult);
        }
        
        /// <summary>
        /// Leaves ReturnResult as it is, which is false unless it was set earlier.
        /// </summary>
        public async void Button_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        public async void YesButton_Clicked(object sender, EventArgs e)
        {
            // Set before popping, because OnDisappearing reads it during the pop.
            ReturnResult = true;

            await PopupNavigation.Instance.PopAsync(true);
        }

        private async Task GoMapPageAsync()
        {
            if (IsPressEnabled == false)
            {
                return;
            }

            IsPressEnabled = false;

            // BeginInvokeOnMainThread queues the lambda and returns at once, so the flag below is
            // reset before the app chooser runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                string navChoose = await Utils.ChooseNavApp();
                Utils.OpenNavApp(0, 0, Location, navChoose);
            });

            IsPressEnabled = true;
        }
    }
}
