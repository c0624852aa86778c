/*
 * Describes the plug-in to the host: a fixed name, GUID and version, a build date read from this
 * assembly, and the types created for its view (UserInterface) and its tree entry (Menu).
 */
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.UI;
using System;
using System.Reflection;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
	public class VisualToolPlugIn : VisualToolPlugInBase
	{
		public override string GetFriendlyName()
		{
			return "Pcan USB Logger";
		}

		public override string GetGuid()
		{
			return "72c49e38-93cd-48ad-9739-3de64379c978";
		}

		public override string GetVersion()
		{
			return "1.0";
		}

		public override DateTime? GetBuildDate()
		{
			return Assembly.GetAssembly(GetType()).GetDateTimeBuild();
		}

		public override Type GetUserInterface()
		{
			return typeof(UserInterface);
		}

		public override Type GetTreeItem()
		{
			return typeof(Menu);
		}
	}
}
