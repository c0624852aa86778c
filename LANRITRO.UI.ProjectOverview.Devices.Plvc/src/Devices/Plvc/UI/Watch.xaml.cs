using System;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.UI.ProjectOverview.Devices;
using WatchElement = LANRITRO.UI.Plvc.PinAssignments.Constants.Layout.Data.WatchElement;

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

    /// <summary>
    /// The device's watch tells what the user changed of it: the device's data keep a group or pin
    /// assignment expanded or collapsed (its kind as Type, its name as Id, see WatchElementData),
    /// and whether unselected parameters show.
    /// </summary>
    protected override void ProcessUpdateEvent(object sender, EventArgs e)
    {
      var dict = (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
      if (!ProcessEvent_CheckParameter(dict) || !dict.TryGetValue(LANRITRO.Base.Key.Command, out object command) || !(command is string name) || !dict.TryGetValue(name, out object value))
        return;
      string type = dict.TryGetValue(nameof(Type), out object t) ? t as string : null;
      string element = dict.TryGetValue(WatchElement.PARAMETER_PATH_COMPONENT_NAME, out object n) ? n as string : null;
      if (name == LANRITRO.UI.Key.Command.UpdateWatchElementIsExpanded)
        Dispatcher.BeginInvoke(new Action(() => DeviceConfiguration.Set(type, element, DeviceConfiguration.Find(p => p.Type == type && p.Id == element)?.Value ?? "", Equals(value, true) ? "expanded" : "collapsed")));
      else if (name == LANRITRO.UI.Key.Command.UpdateWatchElementIsVisibleUnSelected)
        Dispatcher.BeginInvoke(new Action(() => DeviceConfiguration.Set(name, LANRITRO.UI.Key.WatchControl, value.ToString())));
    }
  }
}
