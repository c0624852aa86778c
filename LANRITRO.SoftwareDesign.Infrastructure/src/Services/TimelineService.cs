using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services
{
    /// <summary>An event shown on the timeline at its time.</summary>
    public record TimelineEntry(DateTime Timestamp);

    /// <summary>Keeps the timeline's entries, for binding in the interface.</summary>
    public class TimelineService
    {
        public ObservableCollection<TimelineEntry> TimelineEntries { get; } = new();
    }
}
