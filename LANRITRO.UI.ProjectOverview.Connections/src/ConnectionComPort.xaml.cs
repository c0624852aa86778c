/*
 * Shows a COM-port connection in the tree: the header adds the friendly name and open state, and
 * the saved parameters add the port name. A newly added ICom device is moved under this connection
 * and takes its parameter values, unless a sibling ICom device already has them.
 */
using LANRITRO.IO;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace LANRITRO.UI.ProjectOverview.Connections;

public partial class ConnectionComPort : ConnectionBase
{
  public string PortName { get; set; }

  public bool? IsOpen { get; set; } = new bool?(false);

  public string FriendlyName { get; set; } = "??";

  protected override string GetHeader()
  {
    // A null IsOpen drops the state part. For example, with ConnectionType "Serial" and no
    // DeviceType, the base header is "Serial ()", and IsOpen false gives "Serial () ?? (closed)".
    return $"{base.GetHeader()} {this.FriendlyName} " + (this.IsOpen.HasValue ? (this.IsOpen.Value ? "(opened)" : "(closed)") : "");
  }

  public ConnectionComPort() => this.InitializeComponent();

  /// <summary>
  /// The devices beside this connection, under the item that holds it.
  /// </summary>
  private IEnumerable<TreeViewItemBase> getDevicesFromParent()
  {
    return ParentItem?.Children.OfType<TreeViewItemBase>().Where(p => p is ICom) ?? Enumerable.Empty<TreeViewItemBase>();
  }

  public override Dictionary<string, object> GetParameter()
  {
      Dictionary<string, object> parameter = base.GetParameter();
      parameter["PortName"] = this.PortName;
      return parameter;
  }

  protected override void EventHandler_NewDeviceAdded(object sender, EventArgs e)
  {
      base.EventHandler_NewDeviceAdded(sender, e);
      // All is true on an empty key list, so a sibling with no ParameterKeys always counts as a
      // match and stops the move.
      if (!(e.GetInstance() is ICom) || this.getDevicesFromParent().Any(d => d.ParameterKeys.All(k => d.Parameter.ContainsKey(k) && this.Parameter.ContainsKey(k) && object.Equals(this.Parameter[k], d.Parameter[k]))))
        return;
      TreeViewItemBase instance = (TreeViewItemBase) e.GetInstance();
      foreach (string parameterKey in this.ParameterKeys)
        instance.Parameter[parameterKey] = this.Parameter[parameterKey];
      instance.ParentItem = this;
  }
}
