/*
 * Shows a modal popup with a title, message, icon and either one button or a yes/no pair, and
 * reports how it was dismissed. The caller sets the display properties, pushes the page, and
 * awaits PopupClosedTask after the page has appeared. OnAppearing creates a fresh completion
 * source and binds the page to itself. OnDisappearing completes that task with ReturnResult, which
 * only the yes button sets to true.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPopupPage : PopupPage
    {
        /// <summary>
        /// Stays null until OnAppearing runs, so reading PopupClosedTask before the page has
        /// appeared dereferences null.
        /// </summary>
        TaskCompletionSource<bool> _taskCompletionSource;
        #region Properties
        //Closed task completion source for use with awaiting from the return popup method
        public Task<bool> PopupClosedTask { get { return _taskCompletionSource.Task; } }
        /// <summary>
        /// Starts false and is never reset here, so a reused instance keeps true from an earlier
        /// yes click.
        /// </summary>
        private bool _returnResult;
        /// <summary>
        /// Each setter returns early on an equal value, so OnPropertyChanged fires only on a real
        /// change and the XAML bindings refresh once BindingContext is set.
        /// </summary>
        public bool ReturnResult
        {
            get { return _returnResult; }
            set
            {
                if (_returnResult == value)
                    return;
                _returnResult = value;
                OnPropertyChanged(nameof(ReturnResult));
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                    return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                    return;

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        private string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                if (_buttonText == value)
                    return;

                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }
        private string _posivitveButtonText;
        public string PositiveButtonText
        {
            get { return _posivitveButtonText; }
            set
            {
                if (_posivitveButtonText == value)
                    return;
                _posivitveButtonText = value;
                OnPropertyChanged(nameof(PositiveButtonText));
            }
        }
        private string _negativeButtonText;
        public string NegativeButtonText
        {
            get { return _negativeButtonText; }
            set
            {
                if (_negativeButtonText == value)
                    return;

                _negativeButtonText = value;
                OnPropertyChanged(nameof(NegativeButtonText));
            }
        }

        private bool _isQuestion;
        public bool IsQuestion
        {
            get { return _isQuestion; }
            set
            {
                if (_isQuestion == value)
                    return;

                _isQuestion = value;
                OnPropertyChanged(nameof(IsQuestion));
            }
        }

        private bool _isOwner;
        public bool IsOwner
        {
            get { return _isOwner; }
            set
            {
                if (_isOwner == value)
                    return;

                _isOwner = value;
                OnPropertyChanged(nameof(IsOwner));
            }
        }

        public PopupType _popupType;
        /// <summary>
        /// Assigning the value already held, including the enum default before any assignment,
        /// returns early and leaves PopTypeIcon unchanged.
        /// </summary>
        public PopupType PopupType
        {
            get { return _popupType; }
            set
            {
                if (_popupType == value)
                    return;

                _popupType = value;
                OnPropertyChanged(nameof(PopupType));

                // Alert, Successful, Question and Info each get their own icon; any other value
                // falls through to the fail icon.
                if (_popupType == PopupType.Alert)
                {
                    PopTypeIcon.Source = "ic_popup_alert";
                }
                else if (_popupType == PopupType.Successful)
                {
                    PopTypeIcon.Source = "ic_popup_success";
                }
                else if (_popupType == PopupType.Question)
                {
                    // Only the Question branch touches IsQuestion and it only sets it to true, so
                    // switching to another type later leaves it true.
                    IsQuestion = true;
                    PopTypeIcon.Source = "ic_popup_question";
                }
                else if (_popupType == PopupType.Info)
                {
                    PopTypeIcon.Source = "ic_popup_information";
                }
                else
                {
                    PopTypeIcon.Source = "ic_popup_fail";
                }
            }

        }
        #endregion
        //Constructor
        public ResultPopupPage()
        {
            InitializeComponent();
        }
        //Creates new instance of completion source and sets the contentview width
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Fixes the content width each time the popup appears, using the shared medium popup
            // size.
            ContentGrid.WidthRequest = PopupPageSize.MediumWidth;
            // A new source on every appearance means each appear and disappear pair completes its
            // own task, so a caller must read PopupClosedTask after this runs.
            _taskCompletionSource = new TaskCompletionSource<bool>();
            // Binding to the page itself lets the XAML read Title, Message, the button texts and
            // IsQuestion directly.
            BindingContext = this;
        }
        // Sets the result of the Completion task.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null-conditional skips completion if the page disappears without having
            // appeared; otherwise the awaiting caller receives ReturnResult.
            _taskCompletionSource?.SetResult(ReturnResult);
        }
        public async void Button_Clicked(object sender, System.EventArgs e)
        {
            // Closing without touching ReturnResult completes the task with its current value,
            // false unless yes was clicked before.
            await PopupNavigation.Instance.PopAsync(true);
        }
        public async void YesButton_Clicked(object sender, System.EventArgs e)
        {
            // Set before popping, because the pop triggers OnDisappearing, which reads
            // ReturnResult to complete the task.
            ReturnResult = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
