/// <summary>
/// Vaules extracted from GitVersion
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
    /// <summary>
    /// The semantic version of the build.
    /// </summary>
    public static string Major = "2";
    /// <summary>
    /// The semantic version of the build.
    /// </summary>
    public static string Minor = "8";
    /// <summary>
    /// The semantic version of the build.
    /// </summary>
    public static string Patch = "7";
    /// <summary>
    /// PreReleaseTag component of the semantic version.
    ///  Empty when not specified.
    /// </summary>
    public static string PreReleaseTag = "23";
    /// <summary>
    /// PreReleaseTag component of the semantic version.
    /// </summary>
    public static string PreReleaseTagWithDash = "";
    /// <summary>
    ///  Empty when not specified.
    /// </summary>
    public static string PreReleaseLabel = "";
    /// <summary>
    /// Holds the pre-release label with a leading dash. It stays empty here because no label is
    /// set.
    /// </summary>
    public static string PreReleaseLabelWithDash = "";
    /// <summary>
    ///  Empty when not specified.
    /// </summary>
    public static string PreReleaseNumber = "";
    /// <summary>
    /// Sorting weight for the pre-release number, as a string. It is generated alongside the other
    /// fields and is not read by the tree code shown.
    /// </summary>
    public static string WeightedPreReleaseNumber = "60000";
    /// <summary>
    /// BuildMetaData component of the semantic version.
    ///  Empty when not specified.
    /// </summary>
    public static string BuildMetaData = "";
    /// <summary>
    /// BuildMetaData component of the semantic version.
    ///  Empty when not specified.
    /// </summary>
    public static string BuildMetaDataPadded = "";
    /// <summary>
    /// BuildMetaData component of the semantic version.
    ///  Empty when not specified.
    /// </summary>
    public static string FullBuildMetaData = "Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// The Major, Minor and Patch components combined.
    /// </summary>
    public static string MajorMinorPatch = "2.8.7";
    /// <summary>
    /// The semantic version.
    /// </summary>
    public static string SemVer = "2.8.7";
    /// <summary>
    /// The legacy semantic version.
    /// </summary>
    public static string LegacySemVer = "2.8.7";
    /// <summary>
    /// The legacy semantic version, with padded pre-release number.
    /// </summary>
    public static string LegacySemVerPadded = "2.8.7";
    /// <summary>
    /// Four-part form used for the assembly version attribute. The fourth part stays 0, so 2.8.7
    /// becomes 2.8.7.0.
    /// </summary>
    public static string AssemblySemVer = "2.8.7.0";
    /// <summary>
    /// Four-part form used for the file version. With no pre-release number it equals
    /// AssemblySemVer.
    /// </summary>
    public static string AssemblySemFileVer = "2.8.7.0";
    /// <summary>
    /// The full SemVer version.
    /// </summary>
    public static string FullSemVer = "2.8.7";
    /// <summary>
    /// The informational version.
    /// </summary>
    public static string InformationalVersion = "2.8.7+Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// Branch name
    ///  <remarks>From the branch where development takes place, e.g. Mainline or a feature branch</remarks>
    /// </summary>
    public static string BranchName = "main";
    /// <summary>
    /// A sanitized version of the branch
    ///  <remarks>For use where branch names are used in published output, e.g. build artifacts</remarks>
    /// </summary>
    public static string EscapedBranchName = "main";
    /// <summary>
    /// The full Secure Hash Algorithm (SHA) for the current commit.
    /// </summary>
    public static string Sha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// The Secure Hash Algorithm (SHA) for the current commit, limit to 8 characters.
    /// </summary>
    public static string ShortSha = "29635d5";
    /// <summary>
    /// The NuGet v2 pre-release tag formatted version.
    /// </summary>
    public static string NuGetVersionV2 = "2.8.7";
    /// <summary>
    /// Same as NuGetVersionV2, because this build carries no pre-release tag.
    /// </summary>
    public static string NuGetVersion = "2.8.7";
    /// <summary>
    /// The NuGet v2 pre-release tag.
    /// </summary>
    public static string NuGetPreReleaseTagV2 = "";
    /// <summary>
    /// Empty like NuGetPreReleaseTagV2, because no pre-release label is set.
    /// </summary>
    public static string NuGetPreReleaseTag = "";
    /// <summary>
    /// Sha for which the version was calculated
    ///  <remarks>
    ///    If current branch does not exist on remote, or does not have version source the commit at the tip of the default remote branch will be used
    ///    &lt;br /&gt;
    ///    If HEAD's sha does not match remote branches sha the commit at the tip of the default remote branch will be used
    ///  </remarks>
    /// </summary>
    public static string VersionSourceSha = "42fb515c8954bade766fe6ce1241b87e57596b60";
    /// <summary>
    /// Number of commits since sha.
    /// </summary>
    public static string CommitsSinceVersionSource = "23";
    /// <summary>
    /// Number of commits since sha.
    ///  <see cref="CommitsSinceVersionSource" />
    /// </summary>
    public static string CommitsSinceVersionSourcePadded = "0023";
    /// <summary>
    /// Number of uncommitted changes.
    /// </summary>
    public static string UncommittedChanges = "0";
    /// <summary>
    /// The date of the commit
    /// </summary>
    public static string CommitDate = "2023-10-12";
}
