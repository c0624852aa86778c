#pragma warning disable 1591


/// <summary>
/// Keeps this generated class out of code coverage reports.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
    /// <summary>
    /// The fields are public, static and not readonly, so any code in the assembly can overwrite
    /// them at run time.
    /// </summary>
    public static string Major = "1";
    public static string Minor = "5";
    public static string Patch = "1";
    public static string PreReleaseTag = "2";
    public static string PreReleaseTagWithDash = "";
    public static string PreReleaseLabel = "";
    public static string PreReleaseLabelWithDash = "";
    public static string PreReleaseNumber = "";
    public static string WeightedPreReleaseNumber = "60000";
    public static string BuildMetaData = "";
    public static string BuildMetaDataPadded = "";
    public static string FullBuildMetaData = "Branch.main.Sha.5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
    public static string MajorMinorPatch = "1.5.1";
    public static string SemVer = "1.5.1";
    public static string LegacySemVer = "1.5.1";
    public static string LegacySemVerPadded = "1.5.1";
    /// <summary>
    /// The assembly forms add a fourth part, 0 here, so 1.5.1 becomes 1.5.1.0.
    /// </summary>
    public static string AssemblySemVer = "1.5.1.0";
    public static string AssemblySemFileVer = "1.5.1.0";
    public static string FullSemVer = "1.5.1";
    /// <summary>
    /// Made of SemVer, a plus sign and FullBuildMetaData.
    /// </summary>
    public static string InformationalVersion = "1.5.1+Branch.main.Sha.5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
    public static string BranchName = "main";
    public static string EscapedBranchName = "main";
    public static string Sha = "5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
    public static string ShortSha = "5d5a3bf";
    public static string NuGetVersionV2 = "1.5.1";
    public static string NuGetVersion = "1.5.1";
    public static string NuGetPreReleaseTagV2 = "";
    public static string NuGetPreReleaseTag = "";
    public static string VersionSourceSha = "78668684a19afb8744d20c4610611229b143522d";
    public static string CommitsSinceVersionSource = "2";
    /// <summary>
    /// The same count zero-padded to four digits, so 2 becomes 0002.
    /// </summary>
    public static string CommitsSinceVersionSourcePadded = "0002";
    public static string UncommittedChanges = "0";
    public static string CommitDate = "2023-03-29";
}
#pragma warning restore 1591
