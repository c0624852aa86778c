/*
 * Describes the plug-in to its host: a fixed name, GUID and version, a build date read from this
 * assembly, UserInterface as its view type and Menu as its tree item.
 */
using System;
using LANRITRO.PlugIn.Base;
using LANRITRO.Base.ExtensionMethods;
using System.Reflection;

#nullable enable
namespace LANRITRO.PlugIn.UiCustomDesigner
{
	public class VisualToolPlugIn : VisualToolPlugInBase
	{
		#region Public Methods
		public override string GetFriendlyName()
			=> "UiCustomDesigner";
		public override string GetGuid()
			=> "9f371821-c99c-4300-9e6d-90589be7ce7d";
		public override string GetVersion()
			=> "1.0";
		public override DateTime? GetBuildDate()
			=> Assembly.GetAssembly(GetType()).GetDateTimeBuild();
		public override Type? GetUserInterface()
			=> typeof(UserInterface);
		public override Type GetTreeItem()
			=> typeof(Menu);
        #endregion
    }
}
