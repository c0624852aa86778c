/*
 * Builds a menu group from buttons and separators. The group's visibility follows a boolean path
 * through a converter, and each button's IsEnabled follows FocussedItem.IsEnabled on the nearest
 * enclosing UserControl.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace LANRITRO.UI.Menu;

/// <summary>
/// Interaktionslogik für MenuGroup.xaml
/// </summary>
public partial class MenuGroup
{
    /// <summary>
    /// Runs InitializeComponent only, so no visibility or enablement binding is set up.
    /// </summary>
    public MenuGroup() : base()
    {
        InitializeComponent();
    }

    public MenuGroup(string visibilityBindingString, params object[] buttons) : base()
    {
        InitializeComponent();

        // The path resolves against the group's own DataContext, since the binding names no
        // source.
        SetBinding(VisibilityProperty, new Binding(visibilityBindingString) { Mode = BindingMode.OneWay, Converter = new BooleanToVisibilityConverter() });

        // One binding object is shared by every button in the group.
        var Binding_IsEnabled = new Binding("FocussedItem.IsEnabled")
        {
            Mode = BindingMode.OneWay,
            RelativeSource = new(RelativeSourceMode.FindAncestor, typeof(UserControl), 1)
        };

        foreach (var button in buttons)
        {
            // Each item is added before its type is checked, so an invalid item is already in
            // Items when ArgumentException is thrown.
            Items.Add(button);

            if (button is Button Button)
            { Button.SetBinding(IsEnabledProperty, Binding_IsEnabled); }
            else if (button is Separator Separator)
            { }
            else
            { throw new ArgumentException("argument type is invalid", nameof(buttons)); }
        }
    }
}
