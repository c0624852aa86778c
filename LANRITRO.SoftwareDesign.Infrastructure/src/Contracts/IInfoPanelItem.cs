/*
 * An info panel group: a header over an observable list of sub-items.
 */
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface IInfoPanelItem
{
    string GroupHeader { get; set; }
    ObservableCollection<IInfoPanelSubItem> SubItems { get; set; }
}
