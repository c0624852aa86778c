/*
 * A Button that adds SubInfoText, a string dependency property defaulting to null; the class never
 * reads it, so only styles or templates bound to it use the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls
{
    public class SfSmartSetupTile : Button
    {
        public static readonly DependencyProperty SubInfoTextProperty = DependencyProperty.Register(nameof(SubInfoText), typeof(string), typeof(SfSmartSetupTile), new FrameworkPropertyMetadata(null));

        public string SubInfoText
        {
            get => (string)GetValue(SubInfoTextProperty);
            set => SetValue(SubInfoTextProperty, value);
        }
    }
}
