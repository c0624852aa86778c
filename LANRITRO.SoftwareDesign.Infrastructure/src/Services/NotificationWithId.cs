using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

/// <summary>An entry of the notification list, with the time it came and an optional Id.</summary>
public record NotificationWithId(string Header, string Message, DateTime Timestamp, AlertType Type, string Id);
