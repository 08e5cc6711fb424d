// Stand-in for the event arguments and enums of Syncfusion.ListView.XForms that the app names.
using System;

namespace Syncfusion.ListView.XForms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ScrollStateChangedEventArgs : EventArgs
    {
        public ScrollStateChangedEventArgs(ScrollState scrollState)
        {
            ScrollState = scrollState;
        }

        public ScrollState ScrollState { get; }
    }

    public enum ScrollState
    {
        Idle,
        Fling
    }

    public enum AutoFitMode
    {
        None,
        Height
    }

    public enum SelectionMode
    {
        None,
        Single
    }
}
