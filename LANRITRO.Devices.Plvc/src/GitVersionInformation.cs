/// <summary>
/// Holds the build's version and source-control details as static strings, all assigned once by the
/// static constructor before the class is first used.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class GitVersionInformation
{
	/// <summary>
	/// The fields are public and not readonly, so any code in this assembly can overwrite them
	/// after the constructor has run.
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

	/// <summary>
	/// Composite fields repeat the parts: MajorMinorPatch joins Major, Minor and Patch as 3.0.9,
	/// AssemblySemVer appends .0, and InformationalVersion is MajorMinorPatch, then "+", then
	/// FullBuildMetaData.
	/// </summary>
	static GitVersionInformation()
	{
		Major = "3";
		Minor = "0";
		Patch = "9";
		PreReleaseTag = "3";
		// The label fields are empty strings, so SemVer, FullSemVer and the NuGet versions carry
		// no pre-release suffix.
		PreReleaseTagWithDash = "";
		PreReleaseLabel = "";
		PreReleaseLabelWithDash = "";
		PreReleaseNumber = "";
		WeightedPreReleaseNumber = "60000";
		BuildMetaData = "";
		BuildMetaDataPadded = "";
		FullBuildMetaData = "Branch.main.Sha.4fa390585eda098d313537b4cd8c5733da4629b4";
		MajorMinorPatch = "3.0.9";
		SemVer = "3.0.9";
		LegacySemVer = "3.0.9";
		LegacySemVerPadded = "3.0.9";
		AssemblySemVer = "3.0.9.0";
		AssemblySemFileVer = "3.0.9.0";
		FullSemVer = "3.0.9";
		InformationalVersion = @"3.0.9+Branch.main.Sha.4fa390585eda098d313537b4cd8c5733da4629b4";
		BranchName = "main";
		EscapedBranchName = "main";
		Sha = "4fa390585eda098d313537b4cd8c5733da4629b4";
		// The first seven characters of Sha.
		ShortSha = "4fa3905";
		NuGetVersionV2 = "3.0.9";
		NuGetVersion = "3.0.9";
		NuGetPreReleaseTagV2 = "";
		NuGetPreReleaseTag = "";
		VersionSourceSha = "29635d5df5c5d2b229da8460a4b285fbd6eab656";
		CommitsSinceVersionSource = "3";
		// The count "3" left-padded with zeros to four digits.
		CommitsSinceVersionSourcePadded = "0003";
		UncommittedChanges = "0";
		CommitDate = "2023-10-27";
	}
}
