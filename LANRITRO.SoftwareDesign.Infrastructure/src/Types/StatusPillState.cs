namespace LANRITRO.SoftwareDesign.Infrastructure.Types;

/// <summary>
/// State a status pill shows, e.g. a device's; Off shows none.
/// </summary>
public enum StatusPillState
{
    Off,
    Ok,
    Information,
    Warning,
    Error
}
