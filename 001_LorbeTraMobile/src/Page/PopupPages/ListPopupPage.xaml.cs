/*
 * Shows a list of SelectionModel entries in a popup and hands the chosen entry back through a
 * task. The page binds to itself, and each appearance creates a fresh TaskCompletionSource.
 * Tapping an item runs SelectItemCommand, which stores the item and closes the popup. Cancel
 * closes the popup without storing anything. OnDisappearing then completes the task with
 * SelectedItem, so a caller awaits PopupClosedTask to get the choice.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPopupPage : PopupPage
    {
        private ICommand _selectItemCommand;
        private TaskCompletionSource<SelectionModel> _taskCompletionSource;
        private List<SelectionModel> _selections;
        private SelectionModel _selectedItem;
        private string _title;

        public ICommand SelectItemCommand
        {
            get => _selectItemCommand;
            set
            {
                if (Equals(_selectItemCommand, value)) return;
                _selectItemCommand = value;
                OnPropertyChanged(nameof(SelectItemCommand));
            }
        }

        /// <summary>
        /// Read this only after the page has appeared, because OnAppearing creates the source and
        /// replaces it each time.
        /// </summary>
        public Task<SelectionModel> PopupClosedTask => _taskCompletionSource.Task;

        public List<SelectionModel> Selections
        {
            get => _selections;
            set
            {
                if (Equals(Selections, value)) return;
                _selections = value;
                OnPropertyChanged(nameof(Selections));
            }
        }

        public SelectionModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ListPopupPage()
        {
            InitializeComponent();
            // The command parameter is cast to SelectionModel, so the bound parameter must be one
            // of those or null.
            SelectItemCommand = new Command(async selectedItem => await SelectItemAsync((SelectionModel)selectedItem));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new source on every appearance lets a reopened popup complete a new task once,
            // rather than completing an already-finished one.
            _taskCompletionSource = new TaskCompletionSource<SelectionModel>();
            BindingContext = this;
        }

        private async Task SelectItemAsync(SelectionModel selectedItem)
        {
            SelectedItem = selectedItem;
            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This runs after both an item tap and a cancel. On cancel, the result is whatever
            // SelectedItem already holds, which is null if nothing was ever chosen.
            _taskCompletionSource?.SetResult(SelectedItem);
        }

        private async void Cancel_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
