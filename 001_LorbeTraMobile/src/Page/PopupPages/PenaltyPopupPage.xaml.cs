/*
 * A popup page that tells its caller whether the user chose to proceed. The caller awaits
 * PopupClosedTask, which completes with ReturnResult when the page disappears. Proceed sets
 * ReturnResult to true and then closes the popup, while Back only closes it, so the result stays
 * false. The task source is created in OnAppearing, so PopupClosedTask should be read only after
 * the page has appeared.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PenaltyPopupPage : PopupPage
    {
        private TaskCompletionSource<bool> _taskCompletionSource;
        private ICommand _proceedCommand;
        private ICommand _backCommand;
        private bool _returnResult;

        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public ICommand ProceedCommand
        {
            get => _proceedCommand;
            set
            {
                if (Equals(_proceedCommand, value))
                    return;
                _proceedCommand = value;
                OnPropertyChanged(nameof(ProceedCommand));
            }
        }

        public ICommand BackCommand
        {
            get => _backCommand;
            set
            {
                if (Equals(_backCommand, value))
                    return;
                _backCommand = value;
                OnPropertyChanged(nameof(BackCommand));
            }
        }

        public bool ReturnResult
        {
            get => _returnResult;
            set
            {
                if (_returnResult == value)
                    return;
                _returnResult = value;
                OnPropertyChanged(nameof(ReturnResult));
            }
        }

        public PenaltyPopupPage()
        {
            InitializeComponent();

            ProceedCommand = new Command(async () =>
            {
                await ProceedAsync();
            });
            BackCommand = new Command(async () =>
            {
                await BackAsync();
            });
        }

        private async Task BackAsync() => await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

        private async Task ProceedAsync()
        {
            // This is set before the pop so that OnDisappearing, which the pop triggers, passes
            // true to the awaiting caller.
            ReturnResult = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page binds to itself so its XAML can reach ProceedCommand and BackCommand.
            BindingContext = this;
            // A new source is made on each appearance, so each showing gives a fresh task to
            // await.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This completes the caller's await with the chosen result.
            _taskCompletionSource?.SetResult(ReturnResult);
        }
    }
}
