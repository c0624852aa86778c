/*
 * A ToggleButton that adds ActiveContent, a string dependency property defaulting to null that the
 * class stores but never reads, leaving its display to styles or templates.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfSwitch : ToggleButton
    {
        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(nameof(ActiveContent), typeof(string), typeof(SfSwitch), new FrameworkPropertyMetadata(null));

        public string ActiveContent
        {
            get => (string)GetValue(ActiveContentProperty);
            set => SetValue(ActiveContentProperty, value);
        }
    }
}
