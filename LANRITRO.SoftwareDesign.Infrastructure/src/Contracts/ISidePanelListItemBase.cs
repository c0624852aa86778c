namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

/// <summary>
/// Any entry of a side panel: a device tile, a list item or a section list.
/// </summary>
public interface ISidePanelListItemBase
{
}
