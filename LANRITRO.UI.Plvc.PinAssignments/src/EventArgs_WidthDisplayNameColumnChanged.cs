using System;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// The width the display-name column of an editor took.
    /// </summary>
    public class EventArgs_WidthDisplayNameColumnChanged : EventArgs
    {
        public double ActualWidth { get; set; }
    }
}
