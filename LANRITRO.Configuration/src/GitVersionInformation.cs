/*
 * Holds a build's version details as public static string fields: the version parts, pre-release
 * and build metadata, the branch name and commit hashes, which callers read directly.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Keeps this data-only class out of code coverage figures.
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
	/// Major, Minor and Patch joined with dots; SemVer and the forms below equal it because
	/// PreReleaseTagWithDash and BuildMetaData are empty.
	/// </summary>
	public static string MajorMinorPatch = "2.8.7";
	public static string SemVer = "2.8.7";
	public static string LegacySemVer = "2.8.7";
	public static string LegacySemVerPadded = "2.8.7";
	/// <summary>
	/// The assembly forms add a fourth part, 0.
	/// </summary>
	public static string AssemblySemVer = "2.8.7.0";
	public static string AssemblySemFileVer = "2.8.7.0";
	public static string FullSemVer = "2.8.7";
	/// <summary>
	/// SemVer followed by a plus sign and FullBuildMetaData.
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
	/// CommitsSinceVersionSource zero-filled to four digits, so 23 becomes 0023.
	/// </summary>
	public static string CommitsSinceVersionSourcePadded = "0023";
	public static string UncommittedChanges = "0";
	public static string CommitDate = "2023-10-12";
}
