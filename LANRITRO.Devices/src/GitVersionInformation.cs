/*
 * Holds version and source-control facts as public static string fields of one internal class,
 * which code in this assembly reads directly with no setup or call order. The fields are neither
 * const nor readonly, so any code in the assembly can reassign them, and every later reader sees
 * the new value.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Keeps this class out of code coverage measurement.
/// </summary>
[ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
    public static string Major = "3";
    public static string Minor = "0";
    public static string Patch = "9";
    public static string PreReleaseTag = "3";
    public static string PreReleaseTagWithDash = "";
    public static string PreReleaseLabel = "";
    public static string PreReleaseLabelWithDash = "";
    public static string PreReleaseNumber = "";
    public static string WeightedPreReleaseNumber = "60000";
    public static string BuildMetaData = "";
    public static string BuildMetaDataPadded = "";
    public static string FullBuildMetaData = "Branch.main.Sha.4fa390585eda098d313537b4cd8c5733da4629b4";
    /// <summary>
    /// Values built from other fields only match because of their literals: MajorMinorPatch joins
    /// Major, Minor and Patch as 3.0.9, and ShortSha is the first seven characters of Sha. Changing
    /// one field does not update the others.
    /// </summary>
    public static string MajorMinorPatch = "3.0.9";
    public static string SemVer = "3.0.9";
    public static string LegacySemVer = "3.0.9";
    public static string LegacySemVerPadded = "3.0.9";
    public static string AssemblySemVer = "3.0.9.0";
    public static string AssemblySemFileVer = "3.0.9.0";
    public static string FullSemVer = "3.0.9";
    public static string InformationalVersion = "3.0.9+Branch.main.Sha.4fa390585eda098d313537b4cd8c5733da4629b4";
    public static string BranchName = "main";
    public static string EscapedBranchName = "main";
    public static string Sha = "4fa390585eda098d313537b4cd8c5733da4629b4";
    public static string ShortSha = "4fa3905";
    public static string NuGetVersionV2 = "3.0.9";
    public static string NuGetVersion = "3.0.9";
    public static string NuGetPreReleaseTagV2 = "";
    public static string NuGetPreReleaseTag = "";
    public static string VersionSourceSha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
    public static string CommitsSinceVersionSource = "3";
    public static string CommitsSinceVersionSourcePadded = "0003";
    public static string UncommittedChanges = "0";
    public static string CommitDate = "2023-10-27";
}
