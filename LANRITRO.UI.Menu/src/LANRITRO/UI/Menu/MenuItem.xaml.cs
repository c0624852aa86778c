/*
 * A menu button with a text label, image content and a click handler. Its visibility and
 * enablement either stay fixed on or bind to paths on the nearest enclosing MenuTabBase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LANRITRO.UI.Menu;

/// <summary>
/// Interaktionslogik für MenuItem.xaml
/// </summary>
public partial class MenuItem
{
    /// <summary>
    /// Only reachable through the public constructor, which needs InitializeComponent to have
    /// created Label, Image and Button first.
    /// </summary>
    private MenuItem() : base()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A null visibilityBinding leaves the item Visible, and a null isEnabledBinding leaves it
    /// enabled. A tooltip is set only when one is given.
    /// </summary>
    public MenuItem(string label, FrameworkElement image, RoutedEventHandler clickHandler, string? visibilityBinding, string? isEnabledBinding, string? tooltip = null) : this()
    {
        Label.Text = label;
        Image.Content = image;

        Button.Click += clickHandler;

        if (visibilityBinding is null)
        { Visibility = Visibility.Visible; }
        else
        {
            // The path resolves on the enclosing menu tab, whose properties (CanExecute...) its
            // buttons follow.
            Binding binding = new(visibilityBinding)
            {
                Mode = BindingMode.OneWay,
                Converter = new ValueConverter.BoolVisibilityConverter(),
                RelativeSource = new(RelativeSourceMode.FindAncestor, typeof(MenuTabBase), 1)
            };

            SetBinding(VisibilityProperty, binding);
        }

        if (isEnabledBinding is null)
        { IsEnabled = true; }
        else
        {
            // Unlike the visibility binding this one has no converter, so the path must yield a
            // bool.
            Binding binding = new(isEnabledBinding)
            {
                Mode = BindingMode.OneWay,
                RelativeSource = new(RelativeSourceMode.FindAncestor, typeof(MenuTabBase), 1)
            };

            SetBinding(IsEnabledProperty, binding);
        }

        if (tooltip is not null)
        { Button.ToolTip = tooltip; }
    }
}
