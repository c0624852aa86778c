/*
 * Picks the side panel item template by the interfaces the item implements. Arms are tested in
 * order, so an item that is both an IDeviceTile and an ISidePanelListItem gets the device tile
 * template. A null item or an item of any other type throws ArgumentOutOfRangeException.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls.Selectors;
public class SfSidePanelItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate SidePanelListItemDataTemplate { get; set; }

    public DataTemplate DeviceTileDataTemplate { get; set; }

    public DataTemplate SectionListDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        return item switch
        {
            IDeviceTile => DeviceTileDataTemplate,
            ISidePanelListItem => SidePanelListItemDataTemplate,
            ISectionList => SectionListDataTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(item), item,
                                                 $"Item of type {item?.GetType()} is not supported.")
        };
    }
}
