/*
 * Gives the program's assembly version text, taken from GitVersionInformation.AssemblySemVer.
 */
namespace LANRITRO.Base
{
	public static class Version
	{
		public static string AssemblyVersion => GitVersionInformation.AssemblySemVer;
	}
}
