using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LANRITRO.IOLink.Tool.Core.WpfBehavior;

/// <summary>
///   The is focused behavior.
/// </summary>
public static class IsFocusedBehavior {
    /// <summary>
    ///   The is focused property.
    /// </summary>
    public static readonly DependencyProperty IsFocusedProperty =
        DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(IsFocusedBehavior),
            new FrameworkPropertyMetadata(OnIsFocusedChanged));

    /// <summary>
    ///   The get is focused.
    /// </summary>
    /// <param name="o">
    ///   The o.
    /// </param>
    /// <returns>
    ///   The <see cref="bool" />.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// </exception>
    public static bool? GetIsFocused(DependencyObject o) {
        if (o != null) {
            return (bool?)o.GetValue(IsFocusedProperty);
        }

        throw new ArgumentNullException(nameof(o));
    }

    /// <summary>
    ///   The set is focused.
    /// </summary>
    /// <param name="o">
    ///   The o.
    /// </param>
    /// <param name="value">
    ///   The value.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// </exception>
    public static void SetIsFocused(TextBox o, bool? value) {
        if (o != null) {
            o.SetValue(IsFocusedProperty, value);
        } else {
            throw new ArgumentNullException(nameof(o));
        }
    }

    /// <summary>
    /// Handlers are added only on null or false to true and removed only on true to false, so they
    /// are never added twice; true to null leaves them attached.
    /// </summary>
    private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        // Only text boxes react; on any other element the value is stored but does nothing.
        if (d is TextBoxBase o) {
            if (e.OldValue is null or false && e.NewValue is true) {
                o.GotFocus += FocusSelectAll;
                o.PreviewMouseDown += IgnoreMouseButton;
            }

            if (e.OldValue is true && e.NewValue is false) {
                o.GotFocus -= FocusSelectAll;
                o.PreviewMouseDown -= IgnoreMouseButton;
            }
        }
    }

    /// <summary>
    /// Selects the whole text on every focus, whether by click or by keyboard.
    /// </summary>
    private static void FocusSelectAll(object sender, RoutedEventArgs e) {
        if (sender is TextBoxBase t) {
            t.SelectAll();
        }
    }

    /// <summary>
    /// A click on an unfocused box is swallowed and focus is set in code, so the click does not
    /// place the caret and undo the select-all; once focused, clicks pass through.
    /// </summary>
    private static void IgnoreMouseButton(object sender, MouseButtonEventArgs e) {
        if (sender is TextBoxBase { IsKeyboardFocusWithin: false } textBox) {
            e.Handled = true;
            textBox.Focus();
        }
    }
}
