using System.Windows;
using System.Windows.Controls;
using LANRITRO.SoftwareDesign.Infrastructure.Types;

namespace LANRITRO.SoftwareDesign.Controls
{
  /// <summary>
  /// Represents a custom control for displaying calibration tiles.
  /// </summary>
  public class SfCalibrationTile : ContentControl
  {
    /// <summary>
    /// Shares the status pill's property through AddOwner, so both controls use the same
    /// StatusPillState values.
    /// </summary>
    public static readonly DependencyProperty StatusProperty =
      SfStatusPill.StatusProperty.AddOwner(typeof(SfCalibrationTile),
        new FrameworkPropertyMetadata(default(StatusPillState)));

    /// <summary>
    /// Gets or sets the status of the calibration tile.
    /// </summary>
    public StatusPillState Status
    {
      get => (StatusPillState)GetValue(StatusProperty);
      set => SetValue(StatusProperty, value);
    }
  }
}
