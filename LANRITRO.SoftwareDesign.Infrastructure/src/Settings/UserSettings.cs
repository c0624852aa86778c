using System.Configuration;
using LANRITRO.SoftwareDesign.Infrastructure.Services;

namespace LANRITRO.SoftwareDesign.Infrastructure.Settings;

/// <summary>
/// The user's settings of the SoftwareDesign services, kept in the user's configuration file. Each
/// change is saved at once, so the next start finds it.
/// </summary>
public sealed class UserSettings : ApplicationSettingsBase
{
    public static UserSettings Default { get; } = (UserSettings)Synchronized(new UserSettings());

    [UserScopedSetting]
    [DefaultSettingValue("En")]
    public Language Language
    {
        get => (Language)this[nameof(Language)];
        set => Save(nameof(Language), value);
    }

    /// <summary>Full name of the view type last navigated to.</summary>
    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string ViewTypeName
    {
        get => (string)this[nameof(ViewTypeName)];
        set => Save(nameof(ViewTypeName), value);
    }

    private void Save(string settingName, object value)
    {
        this[settingName] = value;
        Save();
    }
}
