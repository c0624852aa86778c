using LANRITRO.UI.ProjectOverview.Devices;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.HL;
using LANRITRO.Devices.Plvc.SL;
using LANRITRO.Base.Logging;
using LANRITRO.Devices.Plvc.Logging;
using System.Collections.Concurrent;
using LANRITRO.ConfigurationData;
using LANRITRO.UI.ProjectOverview.Devices.Profibus.UI;
using LANRITRO.Devices.Plvc.Parameters;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
  /// <summary>
  /// Layout für BatchProcessor
  /// </summary>
  public partial class BatchProcessor : DeviceBase
  {
    public BatchProcessor()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The returned text is the only content this panel shows; the XAML adds no children to the
    /// base layout.
    /// </summary>
    protected override string GetHeader()
    {
      return "Batch Processor";
    }
  }
}
