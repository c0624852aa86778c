/*
 * Holds the build's version details as public static strings, all assigned together the first time
 * the class is used.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// The class contains only fixed values and no logic to test.
/// </summary>
[ExcludeFromCodeCoverage]
static class GitVersionInformation
{
    /// <summary>
    /// The static constructor runs once, before any field is first read, so every field below is
    /// already set when a caller reads it.
    /// </summary>
    static GitVersionInformation()
    {
        Major = "1";
        Minor = "2";
        Patch = "2";
        PreReleaseTag = "126";
        // The dash and label forms are empty because the version carries no prerelease label.
        PreReleaseTagWithDash = "";
        PreReleaseLabel = "";
        PreReleaseLabelWithDash = "";
        PreReleaseNumber = "";
        WeightedPreReleaseNumber = "60000";
        BuildMetaData = "";
        BuildMetaDataPadded = "";
        FullBuildMetaData = "Branch.main.Sha.8cfc2f5aef9142323973941ebff66f33571180e2";
        MajorMinorPatch = "1.2.2";
        SemVer = "1.2.2";
        LegacySemVer = "1.2.2";
        LegacySemVerPadded = "1.2.2";
        AssemblySemVer = "1.2.2.0";
        AssemblySemFileVer = "1.2.2.0";
        FullSemVer = "1.2.2";
        // Joins SemVer and FullBuildMetaData with '+'.
        InformationalVersion = "1.2.2+Branch.main.Sha.8cfc2f5aef9142323973941ebff66f33571180e2";
        BranchName = "main";
        EscapedBranchName = "main";
        Sha = "8cfc2f5aef9142323973941ebff66f33571180e2";
        // ShortSha is the first seven characters of Sha.
        ShortSha = "8cfc2f5";
        NuGetVersionV2 = "1.2.2";
        NuGetVersion = "1.2.2";
        NuGetPreReleaseTagV2 = "";
        NuGetPreReleaseTag = "";
        VersionSourceSha = "e8d98d010ba59ae70c1a26ddadf3c97726d14c1b";
        CommitsSinceVersionSource = "126";
        // This is CommitsSinceVersionSource padded to four digits, so "126" becomes "0126".
        CommitsSinceVersionSourcePadded = "0126";
        UncommittedChanges = "0";
        CommitDate = "2023-03-30";
    }

    #pragma warning disable CS0169
    #pragma warning disable CS0649
    /// <summary>
    /// Every field is a string, so callers must parse numeric parts such as Major themselves. The
    /// fields are also writable, so any code can overwrite them.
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
    public static string MajorMinorPatch;
    public static string SemVer;
    public static string LegacySemVer;
    public static string LegacySemVerPadded;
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
    public static string CommitsSinceVersionSourcePadded;
    public static string UncommittedChanges;
    public static string CommitDate;
}
