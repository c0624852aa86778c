namespace LANRITRO.VisualTool.Properties
{
	using System.CodeDom.Compiler;
	using System.Configuration;
	using System.Diagnostics;
	using System.Globalization;

	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.7.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

		public static Settings Default => defaultInstance;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string ProjectsFile
		{
			get => ((string)(this["ProjectsFile"]));
			set => this["ProjectsFile"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("300")]
		public double PlvcWatchWindowColumnWidth
		{
			get => ((double)(this["PlvcWatchWindowColumnWidth"]));
			set => this["PlvcWatchWindowColumnWidth"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("100")]
		public double LogSectionHeight
		{
			get => ((double)(this["LogSectionHeight"]));
			set => this["LogSectionHeight"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("200")]
		public double ProjectSectionWidth
		{
			get => ((double)(this["ProjectSectionWidth"]));
			set => this["ProjectSectionWidth"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("800")]
		public double WindowWidth
		{
			get => ((double)(this["WindowWidth"]));
			set => this["WindowWidth"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("600")]
		public double WindowHeight
		{
			get => ((double)(this["WindowHeight"]));
			set => this["WindowHeight"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("en-US")]
		public global::System.Globalization.CultureInfo CultureInfo
		{
			get => ((global::System.Globalization.CultureInfo)(this["CultureInfo"]));
			set => this["CultureInfo"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string AuthenticationLevel
		{
			get => ((string)(this["AuthenticationLevel"]));
			set => this["AuthenticationLevel"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string Authentication
		{
			get => ((string)(this["Authentication"]));
			set => this["Authentication"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		public string DirectoryLastPlvcBinFile
		{
			get => ((string)(this["DirectoryLastPlvcBinFile"]));
			set => this["DirectoryLastPlvcBinFile"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("True")]
		public bool IsDefault
		{
			get => ((bool)(this["IsDefault"]));
			set => this["IsDefault"] = value;
		}

		/// <summary>
		/// The directory of the licence files, relative to the program's folder: the build makes it,
		/// empty, beside the program.
		/// </summary>
		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"License")]
		public string LanritroVtLicenseDirectory
		{
			get => ((string)(this["LanritroVtLicenseDirectory"]));
			set => this["LanritroVtLicenseDirectory"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"%LOCALAPPDATA%\LANRITRO\VisualTool")]
		public string LanritroVtConfigurationDirectory
		{
			get => ((string)(this["LanritroVtConfigurationDirectory"]));
			set => this["LanritroVtConfigurationDirectory"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"LanritroVt")]
		public string LanritroVtBaseName
		{
			get => ((string)(this["LanritroVtBaseName"]));
			set => this["LanritroVtBaseName"] = value;
		}

		/// <summary>
		/// The language the program starts in: the culture the Localization screen (LANRITRO.UI) keeps in
		/// the UI core's settings (LANRITRO.UI.Base).
		/// </summary>
		public string LanritroVtLanguageKey => LANRITRO.UI.Base.Properties.Settings.Default.Culture;

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"Maintenance")]
		public string LanritroVtAccessLevel
		{
			get => ((string)(this["LanritroVtAccessLevel"]));
			set => this["LanritroVtAccessLevel"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"True")]
		public bool SettingsUpgradeRequired
		{
			get => ((bool)(this["SettingsUpgradeRequired"]));
			set => this["SettingsUpgradeRequired"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"")]
		public string LanritroUmUserAccessLevelEngineer
		{
			get => ((string)(this["LanritroUmUserAccessLevelEngineer"]));
			set => this["LanritroUmUserAccessLevelEngineer"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"")]
		public string LanritroUmUserAccessLevelMaintenance
		{
			get => ((string)(this["LanritroUmUserAccessLevelMaintenance"]));
			set => this["LanritroUmUserAccessLevelMaintenance"] = value;
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue(@"")]
		public string LanritroUmUserAccessLevelOperator
		{
			get => ((string)(this["LanritroUmUserAccessLevelOperator"]));
			set => this["LanritroUmUserAccessLevelOperator"] = value;
		}
	}
}
