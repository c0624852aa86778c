using System.Configuration;

namespace LANRITRO.IOLink.Tool.Properties
{
    /// <summary>
    /// The user's settings of the IO-Link tool, kept in the user's configuration file from Save on:
    /// the language and the theme last chosen ("" until one is).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get => (string)this[nameof(Language)];
            set => this[nameof(Language)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Theme
        {
            get => (string)this[nameof(Theme)];
            set => this[nameof(Theme)] = value;
        }
    }
}
