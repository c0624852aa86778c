/*
 * Gives the batch processor its device entry: the constructor loads the XAML layout and sets the
 * interface key, and the override supplies the fixed header text.
 */
using LANRITRO.UI.ProjectOverview.Devices;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using System.Collections.Concurrent;
using LANRITRO.ConfigurationData;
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
      UserInterfaceType = LANRITRO.UI.Key.PlvcBatchProcessor;
    }

    protected override string GetHeader()
    {
      // Fixed English text, not localized.
      return "Batch Processor";
    }
  }
}
