/*
 * Holds the build's version data as string fields of one static class, so code in this assembly
 * can read or show the version, branch and commit without parsing or I/O. Numbers and flags are
 * strings too, so callers must parse them before computing with them.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Keeps these fields out of code-coverage figures.
/// </summary>
[ExcludeFromCodeCoverage]
static internal class GitVersionInformation
{
    public static string FullSemVer = "1.6.5";
    public static string CommitsSinceVersionSource = "11";
    public static string Sha = "7e0b0e9003cbf99d6b86059c8909ae9f03549ad3";
    public static string PreReleaseTag = "11";
    public static string BranchName = "main";
    public static string MajorMinorPatch = "1.6.5";
    public static string UncommittedChanges = "0";
    public static string WeightedPreReleaseNumber = "60000";
    public static string EscapedBranchName = "main";
    public static string SemVer = "1.6.5";
    public static string AssemblySemFileVer = "1.6.5.0";
    /// <summary>
    /// The count from CommitsSinceVersionSource left-padded with zeros to four digits, so 11
    /// becomes 0011.
    /// </summary>
    public static string CommitsSinceVersionSourcePadded = "0011";
    /// <summary>
    /// MajorMinorPatch with a fourth part of 0 added, giving the four-part form 1.6.5.0.
    /// </summary>
    public static string AssemblySemVer = "1.6.5.0";
    public static string PreReleaseTagWithDash = "";
    public static string FullBuildMetaData = "Branch.main.Sha.7e0b0e9003cbf99d6b86059c8909ae9f03549ad3";
    public static string Major = "1";
    public static string NuGetPreReleaseTag = "";
    public static string PreReleaseNumber = "";
    public static string BuildMetaDataPadded = "";
    public static string Minor = "6";
    public static string VersionSourceSha = "ef4597f07ed30f328638e689000c881d169c5708";
    public static string CommitDate = "2023-03-21";
    public static string BuildMetaData = "";
    /// <summary>
    /// SemVer, then a plus sign, then FullBuildMetaData.
    /// </summary>
    public static string InformationalVersion = "1.6.5+Branch.main.Sha.7e0b0e9003cbf99d6b86059c8909ae9f03549ad3";
    public static string PreReleaseLabel = "";
    public static string LegacySemVerPadded = "1.6.5";
    public static string Patch = "5";
    public static string NuGetPreReleaseTagV2 = "";
    public static string NuGetVersion = "1.6.5";
    /// <summary>
    /// The first seven characters of Sha.
    /// </summary>
    public static string ShortSha = "7e0b0e9";
    public static string NuGetVersionV2 = "1.6.5";
    public static string PreReleaseLabelWithDash = "";
    public static string LegacySemVer = "1.6.5";
}
