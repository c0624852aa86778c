/*
 * A side panel item with a title, additional information and a collection view of sub-items.
 */
using System.ComponentModel;

namespace LANRITRO.SoftwareDesign.Infrastructure.Contracts;

public interface ISidePanelListItem : ISidePanelListItemBase
{
    string Title { get; set; }

    string AdditionalInformation { get; set; }

    ICollectionView SubItems { get; }
}
