/*
 * A Separator that adds a settable Orientation dependency property, Horizontal by default; nothing
 * in this class reads the value, so only styles or templates bound to it use it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfSeparator : Separator
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(SfSeparator), new PropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public SfSeparator()
        {
        }
    }
}
