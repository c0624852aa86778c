using System.Configuration;

namespace LANRITRO.License.Common.Properties
{
    /// <summary>
    /// The licence library's settings.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The licence server that registrations are posted to. It points at this machine, where
        /// the stand-in stubs/LicenseService answers.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5080/")]
        public string LicenseServerAddress
        {
            get => (string)this["LicenseServerAddress"];
            set => this["LicenseServerAddress"] = value;
        }
    }
}
