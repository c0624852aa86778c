/*
 * A side panel item with a header and a get-only observable list of section items.
 */
using System.Collections.ObjectModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;
public interface ISectionList  : ISidePanelListItemBase
{
  string Header { get; set; }
  ObservableCollection<ISectionListItem> Items { get; }
}
