using System;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.ProjectOverview.WpfControls
{
    /// <summary>
    /// A context menu entry with its text as tooltip; it is enabled while IsEnabledFunc says so
    /// when the menu opens.
    /// </summary>
    public class ToolTipMenuItem : MenuItem
    {
        public Func<bool> IsEnabledFunc { get; set; }

        public ToolTipMenuItem(string header, RoutedEventHandler click)
        {
            Header = header;
            ToolTip = header;
            Click += click;
            Loaded += (sender, e) => IsEnabled = IsEnabledFunc?.Invoke() ?? true;
        }
    }
}

namespace LANRITRO.UI.ProjectOverview.Resources
{
    public static class Literals
    {
        public static string Remove = "Remove";
    }
}
