/// <summary>
/// Version of the IO-Link tool's assembly as the build stamps it; unstamped, the tool shows "0.0".
/// </summary>
internal static class GitVersionInformation
{
    public static string AssemblySemVer;
    public static string FullSemVer;
    public static string InformationalVersion;
}
