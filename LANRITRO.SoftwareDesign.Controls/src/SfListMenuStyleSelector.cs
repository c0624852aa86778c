/*
 * Gives list entries the base style or the header style, with the same arm order and rules as the
 * matching template selector. For a null item the exception message prints the word null.
 */
using LANRITRO.SoftwareDesign.Infrastructure.Contracts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls;
public class SfListMenuStyleSelector : StyleSelector
{
    public Style BaseStyle { get; set; }

    public Style HeaderStyle { get; set; }

    public override Style SelectStyle(object item, DependencyObject container)
    {
        return item switch
        {
            ISfListItem => BaseStyle,
            ISfListHeader => HeaderStyle,
            _ => throw new ArgumentOutOfRangeException(nameof(item), item,
                                  $"Item of type {item?.GetType() ?? (object)"null"} is not supported.")
        };
    }
}
