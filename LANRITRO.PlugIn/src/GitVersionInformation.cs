/*
 * Holds the build's version facts as public static strings: the separate number parts, joined
 * forms for assemblies and packages, and the branch and commit the build came from. Every value is
 * text, even counts, so callers parse what they need. The fields are neither const nor readonly,
 * so any code can overwrite them at run time.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Keeps this class out of code coverage measurement.
/// </summary>
[ExcludeFromCodeCoverage]
static class GitVersionInformation
{
    public static string Major = "2";
    public static string Minor = "8";
    public static string Patch = "7";
    public static string PreReleaseTag = "23";
    public static string PreReleaseTagWithDash = "";
    public static string PreReleaseLabel = "";
    public static string PreReleaseLabelWithDash = "";
    public static string PreReleaseNumber = "";
    public static string WeightedPreReleaseNumber = "60000";
    public static string BuildMetaData = "";
    public static string BuildMetaDataPadded = "";
    public static string FullBuildMetaData = "Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// Major, Minor and Patch joined with dots.
    /// </summary>
    public static string MajorMinorPatch = "2.8.7";
    public static string SemVer = "2.8.7";
    public static string LegacySemVer = "2.8.7";
    public static string LegacySemVerPadded = "2.8.7";
    /// <summary>
    /// Adds a fourth part, 0, to the three-part number.
    /// </summary>
    public static string AssemblySemVer = "2.8.7.0";
    public static string AssemblySemFileVer = "2.8.7.0";
    public static string FullSemVer = "2.8.7";
    /// <summary>
    /// SemVer and FullBuildMetaData joined by a plus sign.
    /// </summary>
    public static string InformationalVersion = "2.8.7+Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    public static string BranchName = "main";
    public static string EscapedBranchName = "main";
    public static string Sha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// The first seven characters of Sha.
    /// </summary>
    public static string ShortSha = "29635d5";
    public static string NuGetVersionV2 = "2.8.7";
    public static string NuGetVersion = "2.8.7";
    public static string NuGetPreReleaseTagV2 = "";
    public static string NuGetPreReleaseTag = "";
    public static string VersionSourceSha = "42fb515c8954bade766fe6ce1241b87e57596b60";
    public static string CommitsSinceVersionSource = "23";
    /// <summary>
    /// CommitsSinceVersionSource padded with zeros to four digits: 23 becomes 0023.
    /// </summary>
    public static string CommitsSinceVersionSourcePadded = "0023";
    public static string UncommittedChanges = "0";
    public static string CommitDate = "2023-10-12";
}
