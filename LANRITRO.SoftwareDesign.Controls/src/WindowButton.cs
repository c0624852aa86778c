/*
 * Makes a button act on the window that contains it. The dependency property WindowButtonType
 * picks the action and defaults to Close. A click first runs the normal Button handling and then
 * sends the SystemCommands call for the chosen action. A button that is not inside a Window does
 * nothing beyond the normal click.
 */
using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls;

/// <summary>
/// Button to manage window state (Minimize, Restore, Maximize, Close) by <see cref="WindowButtonType"/>.
/// </summary>
public class WindowButton : Button
{
    public WindowButtonType WindowButtonType
    {
        get => (WindowButtonType)GetValue(WindowButtonTypeProperty);
        set => SetValue(WindowButtonTypeProperty, value);
    }

    public static readonly DependencyProperty WindowButtonTypeProperty =
        DependencyProperty.Register(nameof(WindowButtonType), typeof(WindowButtonType),
            typeof(WindowButton), new FrameworkPropertyMetadata(WindowButtonType.Close, FrameworkPropertyMetadataOptions.None));

    protected override void OnClick()
    {
        // Runs first, so the Click event and any bound Command fire before the window is closed or
        // resized.
        base.OnClick();

        var window = Window.GetWindow(this);

        if (window == null)
        {
            return;
        }

        switch (WindowButtonType)
        {
            case WindowButtonType.Close:
                SystemCommands.CloseWindow(window);
                break;
            case WindowButtonType.Minimize:
                SystemCommands.MinimizeWindow(window);
                break;
            case WindowButtonType.Maximize:
                SystemCommands.MaximizeWindow(window);
                break;
            // BackToCenter restores the window from the maximized or minimized state; any value
            // not listed here falls through with no action.
            case WindowButtonType.BackToCenter:
                SystemCommands.RestoreWindow(window);
                break;
        }
    }
}
