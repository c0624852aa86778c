/*
 * The terminal's device entry: the constructor loads its XAML layout and interface key, and the
 * override supplies the fixed header.
 */
using LANRITRO.UI.ProjectOverview.Devices;


namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
  /// <summary>
  /// Layout für Terminal
  /// </summary>
  public partial class Terminal : DeviceBase
  {
    public Terminal()
    {
      InitializeComponent();
      UserInterfaceType = LANRITRO.UI.Key.PlvcTerminal;
    }

    protected override string GetHeader()
    {
      return "Terminal";
    }
  }
}
