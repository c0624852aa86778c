/*
 * The binary transmission device entry: the constructor loads its XAML layout and sets the
 * interface key, and the override gives a fixed header.
 */
using LANRITRO.UI.ProjectOverview.Devices;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
  /// <summary>
  /// Layout für TransmitBinary
  /// </summary>
  public partial class TransmitBinary : DeviceBase
  {
    public TransmitBinary()
    {
      InitializeComponent();
      UserInterfaceType = LANRITRO.UI.Key.PlvcTransmitBinary;
    }

    protected override string GetHeader()
    {
      return "Transmit Binary";
    }
  }
}
