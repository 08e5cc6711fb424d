// Stand-in for CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs: the event data of a carousel position change.
using System;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class PositionSelectedEventArgs : EventArgs
    {
    }
}
