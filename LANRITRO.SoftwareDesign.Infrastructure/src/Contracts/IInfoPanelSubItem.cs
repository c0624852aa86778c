/*
 * An info panel row with a header, two separately headed untyped values and a unit string.
 */
namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IInfoPanelSubItem
{
    string Header { get; set; }

    string FirstValueHeader { get; set; }
    object FirstValue { get; set; }

    string SecondValueHeader { get; set; }
    object SecondValue { get; set; }

    string Unit { get; set; }
}
