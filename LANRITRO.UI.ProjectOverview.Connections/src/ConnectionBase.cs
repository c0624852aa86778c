using LANRITRO.Base;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace LANRITRO.UI.ProjectOverview.Connections;

public partial class ConnectionBase : 
  TreeViewItemBase,
  IHasConnectionType,
  IsProjectOverviewConnectionItem
{
  private static readonly ILog logger = LogManager.GetLogger(typeof(ConnectionBase));

  /// <summary>
  /// The tree item types by device type (Init).
  /// </summary>
  protected static readonly Dictionary<string, Type> DictDeviceTypeTreeViewItemType;

  static ConnectionBase()
  {
    DictDeviceTypeTreeViewItemType = new Dictionary<string, Type>();
  }

  /// <summary>
  /// The devices added (NewDeviceAdded) since the item exists.
  /// </summary>
  public List<object> Devices { get; } = new List<object>();

  protected override void EventHandler_NewDeviceAdded(object sender, EventArgs e)
  {
    base.EventHandler_NewDeviceAdded(sender, e);
    if (e.GetInstance() is TreeViewItemBase device)
      Devices.Add(device);
  }

  /// <summary>
  /// The header shows the item's state as it is now.
  /// </summary>
  internal void UpdateHeader() => Header = GetHeader();

  public string ConnectionType { get; set; }

  public string DeviceType { get; set; }

  public bool DeviceIsOkay { get; set; } = true;

  /// <summary>
  /// Each key registers only once. A duplicate key returns false and leaves the first type in
  /// place.
  /// </summary>
  public static bool Init(string key, Type type)
  {
      if (DictDeviceTypeTreeViewItemType.ContainsKey(key))
        return false;
      DictDeviceTypeTreeViewItemType[key] = type;

      logger.Debug("registered type: " + key + " [" + type.FullName + "]");
      return true;
  }

  protected override void PropertyChanged()
  {
      base.PropertyChanged();

      SynchronizeParameterWithItem("DeviceType", TreeViewItemBase.ItemPropertyActionType.StringToParameter, "DeviceType");
  }

  protected virtual string GetHeader()
  {
    // With no "DeviceType" parameter the parentheses stay empty. For example, ConnectionType
    // "Serial" gives "Serial ()".
    return this.ConnectionType + " (" + (this.Parameter.ContainsKey("DeviceType") ? this.Parameter["DeviceType"].ToString() : "") + ")";
  }

  protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
  {
    base.ProcessUpdateConfiguration(sender, e);
    // Rebuilt after the base update so the header shows the new configuration.
    this.Header = this.GetHeader();
  }

  protected void AddType(
    TreeViewItemBase parent,
    string type,
    Dictionary<string, object> dict,
    Dictionary<string, Type> dictTypes)
  {
    // Unregistered types are skipped silently. A registered type needs a public parameterless
    // constructor.
    if (!dictTypes.ContainsKey(type))
      return;
    TreeViewItemBase instance = (TreeViewItemBase) Activator.CreateInstance(dictTypes[type]);
    if (instance == null)
      return;
    instance.ParentItem = parent;
    instance.Parameter = (Dictionary<string, object>) dict[type];
    // The parent's first child must be a TreeViewItemBase, because matching parameters are added
    // under it.
    foreach (string parameterKey in instance.ParameterKeys.Where(key => dict.ContainsKey(key)))
      ((TreeViewItemBase) parent.Items[0]).Items.Add(new DeviceParameter()
      {
        ParentItem = this,
        Parameter = (Dictionary<string, object>) dict[parameterKey]
      });
  }
}

/// <summary>
/// A parameter of a device, under the connection the device is on.
/// </summary>
public class DeviceParameter : TreeViewItemBase
{
}

/// <summary>
/// A device reached over a COM port.
/// </summary>
public interface ICom
{
}

public static class EventArgsExtensions
{
  /// <summary>
  /// The object the event tells of (ObjectEventArgs), else null.
  /// </summary>
  public static object GetInstance(this EventArgs e) => (e as ObjectEventArgs)?.Object;

  public static bool IsAssignableTo<T>(this Type type) => typeof(T).IsAssignableFrom(type);
}
