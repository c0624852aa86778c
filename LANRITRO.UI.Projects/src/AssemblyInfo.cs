using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Markup;

#region Assembly information

[assembly: AssemblyTitle("LANRITRO.UI.Projects")]
[assembly: AssemblyDescription(" ")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Contoso Fluid Power")]
[assembly: AssemblyProduct("LANRITROConfigurator")]
[assembly: AssemblyCopyright("Copyright ©  2023")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: NeutralResourcesLanguage("en-US", UltimateResourceFallbackLocation.MainAssembly)]
[assembly: ComVisible(false)]
[assembly: Guid("e55e6c48-7005-4583-bd9f-88c2e44da26d")]
[assembly: XmlnsPrefix("http://wpf-components.sourceforge.net", "wpfc")]
[assembly: XmlnsDefinition( "http://wpf-components.sourceforge.net",
    "LANRITRO.ProjectRows.ProjectRows")]

#endregion
