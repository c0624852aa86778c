/*
 * A side panel sub-item made of a name and an icon value.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface ISidePanelSubListItem
{
    public string Name { get; set; }
    FontAwesomeEnum Icon { get; set; }
}
