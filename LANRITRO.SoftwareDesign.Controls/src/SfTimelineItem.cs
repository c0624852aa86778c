/*
 * A ContentControl holding a Position dependency property, Default unless SfTimeline sets it to
 * Single, First or Last from its place in a run of same-date entries, for styles or templates to
 * read.
 */
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfTimelineItem : ContentControl
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(nameof(Position), typeof(TimelineItemPosition), typeof(SfTimelineItem), new PropertyMetadata(TimelineItemPosition.Default));

        public TimelineItemPosition Position
        {
            get => (TimelineItemPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public SfTimelineItem()
        {
        }
    }
}
