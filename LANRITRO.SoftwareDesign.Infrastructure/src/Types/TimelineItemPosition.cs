namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// Place of an entry within a run of same-day timeline entries; Default lies between first and last.
/// </summary>
public enum TimelineItemPosition
{
    Default,
    Single,
    First,
    Last
}
