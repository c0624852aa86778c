/*
 * An ItemsControl that wraps items in SfTimelineItem containers and, each time the generator
 * finishes producing containers, marks where runs of consecutive entries sharing a calendar date
 * begin and end. Each container is first reset to Default; a run of one becomes Single, while
 * longer runs get First and Last at their ends and keep Default in between.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfTimeline : ItemsControl
    {
        public SfTimeline()
        {
            this.ItemContainerGenerator.StatusChanged += OnContainerGeneratorStatusChanged;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SfTimelineItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SfTimelineItem();
        }

        private void OnContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (sender is ItemContainerGenerator itemContainerGenerator && itemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                UpdateTimelineItems();
            }
        }

        private void UpdateTimelineItems()
        {
            DateTime? previousTimestamp = null;
            List<SfTimelineItem> timelineItems = new List<SfTimelineItem>();

            // Every item must be a TimelineEntry: the foreach casts each one and throws
            // InvalidCastException otherwise. Entries without an SfTimelineItem container are
            // skipped and neither start nor end a run.
            foreach (TimelineEntry entry in Items)
            {
                if (!(ItemContainerGenerator.ContainerFromItem(entry) is SfTimelineItem timelineItem))
                {
                    continue;
                }

                timelineItem.Position = TimelineItemPosition.Default;

                if (previousTimestamp == null)
                {
                    previousTimestamp = entry.Timestamp.Date;
                    timelineItems.Add(timelineItem);
                    continue;
                }

                // Runs are consecutive only: dates A, A, B, A give [A, A] as First and Last, then
                // [B] and [A] each as Single.
                if (previousTimestamp == entry.Timestamp.Date)
                {
                    timelineItems.Add(timelineItem);
                }
                else
                {
                    // The finished run is positioned before the shared list is cleared for the
                    // next date.
                    CalculateItemPosition(timelineItems);
                    previousTimestamp = entry.Timestamp.Date;
                    timelineItems.Clear();
                    timelineItems.Add(timelineItem);
                }
            }

            // The last run never meets a date change inside the loop, so it is positioned here.
            CalculateItemPosition(timelineItems);
        }

        private void CalculateItemPosition(List<SfTimelineItem> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            if (items.Count == 1)
            {
                items[0].Position = TimelineItemPosition.Single;
            }
            else
            {
                items[0].Position = TimelineItemPosition.First;
                items[items.Count - 1].Position = TimelineItemPosition.Last;
            }
        }
    }
}
