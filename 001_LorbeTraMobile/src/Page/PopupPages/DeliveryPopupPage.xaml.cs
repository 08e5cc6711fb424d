/*
 * Shows a popup where the user picks a car and passes the picked car's Id back to the caller
 * through an awaitable task. When the page appears, it becomes its own binding context and creates
 * a new completion source. Choosing car details copies SelectedCar.Id into ReturnResult and pops
 * the popup, and the task then completes with ReturnResult when the page disappears. The rush
 * command only shows an informational alert.
 */
using FreshMvvm;
using Rg.Plugins.Popup.Services;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created anew in OnAppearing and completed in OnDisappearing, so each showing of the
        /// popup gets its own task.
        /// </summary>
        TaskCompletionSource<int> _taskCompletionSource;

        private ICommand selectCarDetailsCommand;
        public ICommand SelectCarDetailsCommand
        {
            get { return selectCarDetailsCommand; }
            set
            {
                if (object.Equals(selectCarDetailsCommand, value))
                    return;

                selectCarDetailsCommand = value;
                OnPropertyChanged(nameof(SelectCarDetailsCommand));
            }
        }

        private ICommand selectRushCommand;
        public ICommand SelectRushCommand
        {
            get { return selectRushCommand; }
            set
            {
                if (object.Equals(selectRushCommand, value))
                    return;

                selectRushCommand = value;
                OnPropertyChanged(nameof(SelectRushCommand));
            }
        }

        private CarViewModel selectedCar;
        public CarViewModel SelectedCar
        {
            get => selectedCar;
            set
            {
                if (object.Equals(selectedCar, value))
                    return;

                selectedCar = value;
                OnPropertyChanged(nameof(SelectedCar));
            }
        }

        /// <summary>
        /// Read this only after OnAppearing has run, because the completion source is null until
        /// then.
        /// </summary>
        public Task<int> PopupClosedTask => _taskCompletionSource.Task;

        public DeliveryPopupPage()
        {
            InitializeComponent();

            SelectCarDetailsCommand = new Command(async () => await SelectCarDetails());

            SelectRushCommand = new Command(async () => await SelectRushAsync());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Binding to itself lets the XAML reach the commands and SelectedCar declared on this
            // page.
            BindingContext = this;

            _taskCompletionSource = new TaskCompletionSource<int>();
        }

        /// <summary>
        /// Stays 0 unless a car is chosen, so a caller awaiting PopupClosedTask gets 0 when the
        /// popup closes another way.
        /// </summary>
        int returnResult = 0;
        public int ReturnResult
        {
            get => returnResult;
            set
            {
                if (returnResult == value)
                    return;

                returnResult = value;
                OnPropertyChanged(nameof(ReturnResult));
            }
        }

        async Task SelectCarDetails()
        {
            // SelectedCar must be set here; the result is stored before PopAsync because popping
            // leads to OnDisappearing, which completes the task with ReturnResult.
            ReturnResult = SelectedCar.Id;

            await PopupNavigation.Instance.PopAsync();
        }

        async Task SelectRushAsync()
        {
            await Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader,
                AppResources.RushDescription, "Ok");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _taskCompletionSource?.SetResult(ReturnResult);
        }
    }
}
