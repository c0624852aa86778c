/*
 * Gives list items the base template and headers the header template. An item implementing both
 * interfaces matches ISfListItem first; null and other types throw.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;
public class SfListMenuItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate BaseItemTemplate { get; set; }

    public DataTemplate HeaderItemTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        return item switch
        {
            ISfListItem => BaseItemTemplate,
            ISfListHeader => HeaderItemTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(item), item,
                $"Item of type {item?.GetType()} is not supported.")
        };
    }
}
