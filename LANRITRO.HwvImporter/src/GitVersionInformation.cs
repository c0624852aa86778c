/*
 * Holds the build's version details as public static strings, which the static constructor sets
 * once before the class is first used. Every value is a fixed literal; none is read or computed at
 * run time. The fields are not readonly, so any code with access to the class can overwrite them.
 */
using System.Diagnostics.CodeAnalysis;
[ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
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

    static GitVersionInformation()
    {
        Major = "2";
		Minor = "8";
		Patch = "7";
		PreReleaseTag = "23";
		PreReleaseTagWithDash = "";
		PreReleaseLabel = "";
		PreReleaseLabelWithDash = "";
		PreReleaseNumber = "";
		WeightedPreReleaseNumber = "60000";
		BuildMetaData = "";
		BuildMetaDataPadded = "";
		FullBuildMetaData = "Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
		// The composite strings repeat the parts above and are not built from them.
		// MajorMinorPatch is Major, Minor and Patch joined by dots, so 2, 8 and 7 give "2.8.7".
		// Changing one part leaves the composites as they were.
		MajorMinorPatch = "2.8.7";
		SemVer = "2.8.7";
		LegacySemVer = "2.8.7";
		LegacySemVerPadded = "2.8.7";
		AssemblySemVer = "2.8.7.0";
		AssemblySemFileVer = "2.8.7.0";
		FullSemVer = "2.8.7";
		// InformationalVersion is SemVer, then a plus sign, then FullBuildMetaData.
		InformationalVersion = "2.8.7+Branch.main.Sha.29635d5df5c5d2b229da8460a4b285fbd6eab656";
		BranchName = "main";
		EscapedBranchName = "main";
		Sha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
		ShortSha = "29635d5";
		NuGetVersionV2 = "2.8.7";
		NuGetVersion = "2.8.7";
		NuGetPreReleaseTagV2 = "";
		NuGetPreReleaseTag = "";
		VersionSourceSha = "42fb515c8954bade766fe6ce1241b87e57596b60";
		CommitsSinceVersionSource = "23";
		// The padded count is CommitsSinceVersionSource widened with leading zeros to four digits,
		// so 23 becomes "0023".
		CommitsSinceVersionSourcePadded = "0023";
		UncommittedChanges = "0";
		CommitDate = "2023-10-12";
	}
}
