using LANRITRO.UI.ProjectOverview.Devices;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
  /// <summary>
  /// Layout für Watch
  /// </summary>
  public partial class Watch : DeviceBase
  {
    public Watch()
    {
      InitializeComponent();
      UserInterfaceType = LANRITRO.UI.Key.WatchControl;
    }

    /// <summary>
    /// Header text for this panel; the XAML adds no content.
    /// </summary>
    protected override string GetHeader()
    {
      return "Watch";
    }
  }
}
