/*
 * Holds the build's version and source-control details as public static strings, and the static
 * constructor fills them all from fixed literals. Nothing is read from a repository at run time,
 * so the values change only when this code changes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>
/// Keeps this class out of code-coverage measurement.
/// </summary>
[ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
    /// <summary>
    /// The fields are public and writable, so code in the assembly can overwrite any value after
    /// the static constructor sets it. Composite fields such as SemVer are not recomputed when a
    /// part changes.
    /// </summary>
    public static string Major;
    public static string Minor;
    public static string Patch;
    public static string PreReleaseTag;
    public static string PreReleaseTagWithDash;
    public static string PreReleaseLabel;
    public static string PreReleaseLabelWithDash;
    public static string PreReleaseNumber;
    public static string WeightedPreReleaseNumber;
    public static string BuildMetaData;
    public static string BuildMetaDataPadded;
    public static string FullBuildMetaData;
    /// <summary>
    /// Joins Major, Minor and Patch with dots: 1, 5 and 1 give 1.5.1.
    /// </summary>
    public static string MajorMinorPatch;
    public static string SemVer;
    public static string LegacySemVer;
    public static string LegacySemVerPadded;
    /// <summary>
    /// MajorMinorPatch with a fourth component of 0 added, giving 1.5.1.0.
    /// </summary>
    public static string AssemblySemVer;
    public static string AssemblySemFileVer;
    public static string FullSemVer;
    public static string InformationalVersion;
    public static string BranchName;
    public static string EscapedBranchName;
    public static string Sha;
    public static string ShortSha;
    public static string NuGetVersionV2;
    public static string NuGetVersion;
    public static string NuGetPreReleaseTagV2;
    public static string NuGetPreReleaseTag;
    public static string VersionSourceSha;
    public static string CommitsSinceVersionSource;
    /// <summary>
    /// CommitsSinceVersionSource padded on the left with zeros to four digits: 2 becomes 0002.
    /// </summary>
    public static string CommitsSinceVersionSourcePadded;
    public static string UncommittedChanges;
    public static string CommitDate;

    /// <summary>
    /// The runtime runs this constructor once, before the first access to any field, so readers see
    /// the values below and never null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static GitVersionInformation()
    {
        Major = "1";
        Minor = "5";
        Patch = "1";
        PreReleaseTag = "2";
        PreReleaseTagWithDash = "";
        PreReleaseLabel = "";
        PreReleaseLabelWithDash = "";
        PreReleaseNumber = "";
        WeightedPreReleaseNumber = "60000";
        BuildMetaData = "";
        BuildMetaDataPadded = "";
        FullBuildMetaData = "Branch.main.Sha.5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
        MajorMinorPatch = "1.5.1";
        SemVer = "1.5.1";
        LegacySemVer = "1.5.1";
        LegacySemVerPadded = "1.5.1";
        AssemblySemVer = "1.5.1.0";
        AssemblySemFileVer = "1.5.1.0";
        FullSemVer = "1.5.1";
        // Joins SemVer, a plus sign and FullBuildMetaData.
        InformationalVersion = "1.5.1+Branch.main.Sha.5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
        BranchName = "main";
        EscapedBranchName = "main";
        Sha = "5d5a3bf129623af3a63e12b2d9df959ae3909f8d";
        ShortSha = "5d5a3bf";
        NuGetVersionV2 = "1.5.1";
        NuGetVersion = "1.5.1";
        NuGetPreReleaseTagV2 = "";
        NuGetPreReleaseTag = "";
        VersionSourceSha = "78668684a19afb8744d20c4610611229b143522d";
        CommitsSinceVersionSource = "2";
        CommitsSinceVersionSourcePadded = "0002";
        UncommittedChanges = "0";
        CommitDate = "2023-03-29";
    }
}
