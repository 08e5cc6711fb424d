/*
 * Shows a car in a popup and reports the chosen car's Id to the caller through PopupClosedTask.
 * OnAppearing makes the page its own binding context and creates a fresh completion source.
 * Selecting details stores SelectedCar.Id in ReturnResult and closes the popup, and OnDisappearing
 * completes the task with that value.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Animations;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarDetailsPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private TaskCompletionSource<int> _taskCompletionSource;

        /// <summary>
        /// Reads the completion source directly, so it throws if read before OnAppearing has run;
        /// each appearance replaces the source, so a task taken earlier belongs to the previous
        /// showing.
        /// </summary>
        public Task<int> PopupClosedTask => _taskCompletionSource.Task;

        private ICommand _selectCarDetailsCommand;
        public ICommand SelectCarDetailsCommand
        {
            get => _selectCarDetailsCommand;
            set
            {
                if (Equals(_selectCarDetailsCommand, value))
                {
                    return;
                }

                _selectCarDetailsCommand = value;
                OnPropertyChanged(nameof(SelectCarDetailsCommand));
            }
        }
        private ICommand _selectRushCommand;
        public ICommand SelectRushCommand
        {
            get => _selectRushCommand;
            set
            {
                if (Equals(_selectRushCommand, value))
                {
                    return;
                }

                _selectRushCommand = value;
                OnPropertyChanged(nameof(SelectRushCommand));
            }
        }

        private CarViewModel _selectedCar;
        public CarViewModel SelectedCar
        {
            get => _selectedCar;
            set
            {
                if (Equals(_selectedCar, value))
                {
                    return;
                }

                _selectedCar = value;
                OnPropertyChanged(nameof(SelectedCar));
            }
        }

        /// <summary>
        /// Stays 0 unless details are selected, and it is not reset on appearing, so a popup closed
        /// another way yields 0 or the Id from an earlier showing.
        /// </summary>
        private int returnResult;
        public int ReturnResult
        {
            get => returnResult;
            set
            {
                if (returnResult == value)
                {
                    return;
                }

                returnResult = value;
                OnPropertyChanged(nameof(ReturnResult));
            }
        }

        public CarDetailsPopupPage()
        {
            InitializeComponent();

            SelectCarDetailsCommand = new Command(async () => await SelectCarDetails());
            SelectRushCommand = new Command(async () => await SelectRushAsync());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Makes the commands and SelectedCar available to the page's bindings.
            this.BindingContext = this;
            this._taskCompletionSource = new TaskCompletionSource<int>();
        }

        private async Task SelectCarDetails()
        {
            // SelectedCar must be set before this command runs, because its Id is read here.
            this.ReturnResult = SelectedCar.Id;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }

        private async Task SelectRushAsync()
        {
            // Only shows a message; the popup stays open and ReturnResult is unchanged.
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LorbeTra.Mobile.Resources.Language.AppResources.RushAlertHeader, LorbeTra.Mobile.Resources.Language.AppResources.RushDescription, "Ok");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The null check covers disappearing before any appearance; SetResult throws if the
            // same source is completed twice.
            _taskCompletionSource?.SetResult(ReturnResult);
        }
    }
}
