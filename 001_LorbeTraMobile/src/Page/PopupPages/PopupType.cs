/*
 * Popup kinds where Fail is 1 and the rest follow implicitly up to Question at 5.
 */
namespace LorbeTra.Mobile.Page.PopupPages
{
    public enum PopupType
    {
        Fail = 1,
        Alert,
        Info,
        Successful,
        Question
    }
}
