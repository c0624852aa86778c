namespace LANRITRO.IOLink.Tool.Modules.OutputsConfiguration.Models;

/// <summary>
/// Ids of the IODD variables of the switching outputs: those of output n begin with "V_SO{n}_",
/// followed by the variable's name, e.g. V_SO1_Status or V_SO1_ObservedValue.
/// </summary>
public static class IoddVariablenIds
{
	public static string GetSubstringOfVariablenIdOfOutput(int no) => $"V_SO{no}_";

	public static string GetVariablenIdOfOutput(int no, string name) => GetSubstringOfVariablenIdOfOutput(no) + name;
}
