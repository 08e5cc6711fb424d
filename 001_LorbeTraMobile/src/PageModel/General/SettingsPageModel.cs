/*
 * Exposes one bindable notification flag for the settings page; the constructor sets nothing, so
 * it starts false.
 */
namespace LorbeTra.Mobile.PageModel.General
{
    public class SettingsPageModel : BasePageModel
    {
        bool isNotficationEnabled;
        public bool IsNotficationEnabled
        {
            get => isNotficationEnabled;
            set
            {
                // Equal values return early without a change notification.
                if (isNotficationEnabled == value)
                    return;
                isNotficationEnabled = value;
                RaisePropertyChanged(nameof(IsNotficationEnabled));
            }
        }

        public SettingsPageModel()
        {}
    }
}
