namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

/// <summary>
/// Service of the application's settings; the IO-Link tool registers it as a singleton and calls
/// none of its members yet.
/// </summary>
public class SettingsService
{
}
