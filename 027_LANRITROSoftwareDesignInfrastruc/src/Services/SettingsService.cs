using LANRITRO.SoftwareDesign.Infrastructure.Settings;

namespace LANRITRO.SoftwareDesign.Infrastructure.Services;

/// <summary>Gives the interface the user's settings to bind to.</summary>
public class SettingsService
{
    public UserSettings UserSettings => UserSettings.Default;
}
