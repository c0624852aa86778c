using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents an analog input tile.
  /// </summary>
  public class SfAnalogInputTile : Button
  {
    /// <summary>
    /// Tile header text, shown next to the button content that the template supplies.
    /// </summary>
    public static readonly DependencyProperty HeaderProperty =
      DependencyProperty.Register(nameof(Header), typeof(string), typeof(SfAnalogInputTile),
        new FrameworkPropertyMetadata(null));

    /// <summary>
    /// Gets or sets the header of the analog input tile.
    /// </summary>
    public string Header
    {
      get => (string)GetValue(HeaderProperty);
      set => SetValue(HeaderProperty, value);
    }
  }
}
