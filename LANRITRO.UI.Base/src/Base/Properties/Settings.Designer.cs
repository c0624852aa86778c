using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace LANRITRO.UI.Base.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.SettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Name of the culture the user chose (Localization), which the VisualTool starts in
        /// (its LanritroVtLanguageKey); en-US until one is chosen.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string Culture
        {
            get { return (string)this["Culture"]; }
            set { this["Culture"] = value; }
        }
    }
}
