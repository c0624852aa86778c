using System.Windows;

namespace LANRITRO.IOLink.Tool.Core.WpfBehavior
{
    /// <summary> Position of an item within a segmented list.
    /// </summary>
    public enum SegmentPosition
    {
        /// <summary>
        /// None marks an item that is not part of any segment.
        /// </summary>
        None,
        Single,
        First,
        Middle,
        Last,
        FirstAndLast
    }
}
