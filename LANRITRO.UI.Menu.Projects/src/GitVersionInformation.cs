/// <summary>
/// Records the build's version and source revision as string constants, along with derived forms
/// built from the same parts. The attribute keeps this class out of code coverage figures. Because
/// the values are const, the C# compiler copies each one into any code that reads it.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
    public const string Major = "2";
    public const string Minor = "8";
    public const string Patch = "7";
    public const string PreReleaseTag = "23";
    public const string PreReleaseTagWithDash = "";
    public const string PreReleaseLabel = "";
    public const string PreReleaseLabelWithDash = "";
    public const string PreReleaseNumber = "";
    public const string WeightedPreReleaseNumber = "60000";
    public const string BuildMetaData = "";
    public const string BuildMetaDataPadded = "";
    public const string FullBuildMetaData = "Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// Joins Major, Minor and Patch with dots: 2, 8 and 7 give 2.8.7.
    /// </summary>
    public const string MajorMinorPatch = "2.8.7";
    public const string SemVer = "2.8.7";
    public const string LegacySemVer = "2.8.7";
    public const string LegacySemVerPadded = "2.8.7";
    /// <summary>
    /// Adds a fourth part, zero, to the three-part version, as assembly versions need four parts.
    /// </summary>
    public const string AssemblySemVer = "2.8.7.0";
    public const string AssemblySemFileVer = "2.8.7.0";
    public const string FullSemVer = "2.8.7";
    /// <summary>
    /// SemVer, then a plus sign, then FullBuildMetaData.
    /// </summary>
    public const string InformationalVersion = "2.8.7+Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
    public const string BranchName = "main";
    public const string EscapedBranchName = "main";
    public const string Sha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
    /// <summary>
    /// The first seven characters of Sha.
    /// </summary>
    public const string ShortSha = "29635d5";
    public const string NuGetVersionV2 = "2.8.7";
    public const string NuGetVersion = "2.8.7";
    public const string NuGetPreReleaseTagV2 = "";
    public const string NuGetPreReleaseTag = "";
    public const string VersionSourceSha = "42fb515c8954bade766fe6ce1241b87e57596b60";
    public const string CommitsSinceVersionSource = "23";
    /// <summary>
    /// CommitsSinceVersionSource left-padded with zeros to four digits, so 23 becomes 0023.
    /// </summary>
    public const string CommitsSinceVersionSourcePadded = "0023";
    public const string UncommittedChanges = "0";
    public const string CommitDate = "2023-10-12";
}
