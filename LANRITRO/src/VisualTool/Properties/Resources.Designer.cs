namespace LANRITRO.VisualTool.Properties
{
	using System.CodeDom.Compiler;
	using System.Diagnostics;

	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources() { }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan is null)
				{
					resourceMan = new global::System.Resources.ResourceManager("LANRITRO.VisualTool.Properties.Resources", typeof(Resources).Assembly);
				}

				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get => resourceCulture;
			set => resourceCulture = value;
		}

		internal static string Disclaimer => ResourceManager.GetString("Disclaimer", resourceCulture);

		internal static string Settings => ResourceManager.GetString("Settings", resourceCulture);
	}
}
