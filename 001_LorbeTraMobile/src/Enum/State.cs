/*
 * Load, empty and connectivity states, where the default 0 is None.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum State
    {
        None = 0,
        Loading = 1,
        Empty = 2,
        NoInternet = 3
    }
}
