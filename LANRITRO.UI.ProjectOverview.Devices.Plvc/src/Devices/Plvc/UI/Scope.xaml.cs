using LANRITRO.UI.ProjectOverview.Devices;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Collections.Generic;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc;
using System.Collections.Concurrent;
using LANRITRO.ConfigurationData;
using LANRITRO.UI.Interfaces;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement;
using LANRITRO.UI.Plvc.PinAssignments;
using LANRITRO.Configuration;
using LANRITRO.UI.ProjectOverview.Scope;
using ScopeItems = LANRITRO.UI.ProjectOverview.Scope;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc.UI
{
  /// <summary>
  /// Layout für Scope
  /// </summary>
  public partial class Scope : DeviceBase,
    IHasUserInterfaceType
  {
    private readonly object lockObject = new object();

    public Scope()
    {
      InitializeComponent();
      UserInterfaceType = LANRITRO.UI.Key.PlvcScope;
    }

    /// <summary>
    /// Always reports no interface type.
    /// </summary>
    string IHasUserInterfaceType.UserInterfaceType
    {
      get { return null; }
    }

    public override bool Init(object o)
    {
      var result = base.Init(o);

      return result;
    }

    protected override void OnBaseDeviceChangedHandler()
    {
      // Later IDs overwrite earlier ones in the dictionary, so a duplicate ID keeps its last
      // value.
      var a = ViewModel.Configuration[UniqueIndex];
      var list = a.ToList();
      var dict = new Dictionary<string, object>();
      list.ForEach(item => dict[item.Id] = item.Value);            

      this.RefreshParameters();
      // A missing key leaves the value null, and that part's display text is then null without any
      // lookup.
      dict.TryGetValue("base_device", out object o);
      dict.TryGetValue("extension1", out object o1);
      dict.TryGetValue("extension2", out object o2);
      dict.TryGetValue("extension3", out object o3);
      // FirstOrDefault takes the first matching item, which can differ from the last duplicate the
      // dictionary keeps.
      string basedevice = o == null
          ? null
          : list
              .Where(p => p.Id == "base_device")
              .FirstOrDefault()
              .Value;

      string extension1 = o1 == null
        ? null
        : list
            .Where(p => p.Id == "extension1")
            .FirstOrDefault()
            .Value;
      string extension2 = o2 == null
        ? null
        : list
            .Where(p => p.Id == "extension2")
            .FirstOrDefault()
            .Value;
      string extension3 = o3 == null
        ? null
        : list
            .Where(p => p.Id == "extension3")
            .FirstOrDefault()
            .Value;

      // The result is discarded; the method only reports whether a non-blank base device is set.
      bool b = ProcessDeviceParts(basedevice, extension1, extension2, extension3);
    }

    protected override void OnExtension1ChangedHandler()
    {
    }

    protected override void OnExtension2ChangedHandler()
    {
    }

    protected override void OnExtension3ChangedHandler()
    {
    }

    protected override string GetHeader()
    {
      return "Scope";
    }

    private bool ProcessDeviceParts(
      string basedevice,
      string extension1,
      string extension2,
      string extension3)
    {
      // Null, empty or whitespace-only base device yields false; extensions are not checked.
      if (basedevice == null || basedevice.Trim().Length == 0)
        return false;

      return true;
    }

    /// <summary>
    /// A parameter checked among the scope's parameters goes up the tree to the scope screen as
    /// the scope takes a selection: the parameter's watch element (BaseWatchElementGridViewModel).
    /// </summary>
    public override void OnSelectEvent(object sender, EventArgs e)
    {
      base.OnSelectEvent(GetWatchElement(sender) ?? sender, e);
    }

    public override void OnUnSelectEvent(object sender, EventArgs e)
    {
      base.OnUnSelectEvent(GetWatchElement(sender) ?? sender, e);
    }

    /// <summary>
    /// The watch elements of the parameters selected here, one per parameter, so the scope finds
    /// the same element again when it is unselected.
    /// </summary>
    private readonly Dictionary<string, BaseWatchElementGridViewModel> watchElements = new Dictionary<string, BaseWatchElementGridViewModel>();

    /// <summary>
    /// The watch element of a parameter name: the device's watch model of the parameter if a
    /// watch built it, so both select the same parameter, else one made from the catalogue.
    /// </summary>
    private BaseWatchElementGridViewModel GetWatchElement(object sender)
    {
      if (!(sender is ScopeItems.ParamName paramName) || paramName.Identifier == null)
        return null;
      lock (lockObject)
      {
        if (!watchElements.TryGetValue(paramName.Identifier, out BaseWatchElementGridViewModel element))
        {
          ParameterViewModel viewModel = Pool<DeviceViewModel>.Get(DeviceId).ParamGroupViewModels
            .SelectMany(g => g.PinAssignmentViewModels).SelectMany(a => a.ParameterViewModels).FirstOrDefault(p => p.Name == paramName.Identifier);
          DeviceParameter parameter = PlvcBase.DeviceParameters?.Get().FirstOrDefault(p => p.ParamName == paramName.Identifier);
          if (viewModel == null && parameter != null)
            viewModel = new ParameterViewModel(PlvcUserInterfaceBase.GetWatchParameter(parameter, paramName.DisplayName));
          element = new BaseWatchElementGridViewModel { ParameterAndWatchElement = new BaseWatchElement(viewModel) };
          watchElements[paramName.Identifier] = element;
        }
        return element;
      }
    }

    /// <summary>
    /// The header, then the parameters of the device.
    /// </summary>
    protected override void PropertyChanged()
    {
      base.PropertyChanged();
      RefreshParameters();
    }

    /// <summary>
    /// Adds to the container the parameters of a device of the catalogue that the access level
    /// lets the scope draw: one item per pin assignment, holding its parameters, whose checks
    /// select and unselect them. A name the catalogue does not hold adds nothing.
    /// </summary>
    private void ProcessDevice(
      LANRITRO.Devices.Plvc.Parameters.Devices devices,
      Scope container,
      string deviceName,
      EventHandler eventHandlerSelectEvent,
      EventHandler eventHandlerUnSelectEvent)
    {
      LANRITRO.Devices.Plvc.Parameters.Device device = devices?.GetDevice(deviceName);
      if (device == null)
        return;
      string localCode = System.Globalization.CultureInfo.CurrentUICulture.Name;
      foreach (var pinAssignment in device.GetDeviceParametersScopeable(AccessLevel.Get() ?? 0).GroupBy(p => p.PinAssignment))
      {
        var paramNames = new List<ScopeItems.ParamName>();
        foreach (DeviceParameter parameter in pinAssignment)
          paramNames.Add(parameter.ParamName, parameter.PinAssignment, parameter.ParamGroup, eventHandlerSelectEvent, eventHandlerUnSelectEvent,
            parameter.AJ71_Index, null, parameter.TryGetDisplayName(localCode) ?? parameter.ParamName);
        var item = new ScopeItems.PinAssignment { Identifier = pinAssignment.Key, ParamGroup = pinAssignment.First().ParamGroup, DisplayName = pinAssignment.Key };
        paramNames.ForEach(p => item.Items.Add(p));
        container.Items.Add(item);
      }
    }

    protected override void ProcessUpdateEvent(
      object sender,
      EventArgs e)
    {
    }

    public override XElement ToXElement(int index, XElement element)
    {
      // Only the expanded state is written, as lowercase "true" or "false"; index and element are
      // ignored.
      XElement xElement = new XElement("item");
      xElement.SetAttributeValue("expanded", this.IsExpanded
          .ToString().ToLower());

      return xElement;
    }

    /// <summary>
    /// Walks from the container at index up through its visual parents, numbering each Grid met as
    /// a column.
    /// </summary>
    private void GetSelectedItems(
      ItemsControl itemscontrol,
      List<XElement> list,
      ref int index)
    {
      int numb = 0;
      var currentitemsource = itemscontrol.ItemContainerGenerator.ContainerFromIndex(index) as UIElement;
      
      for (var currentdepobj = currentitemsource;
        currentdepobj != null;
        currentdepobj = VisualTreeHelper.GetParent(currentdepobj) as UIElement)
      {
        var grid = currentdepobj as Grid;

        if (grid != null)
        {
          // An index past the item count is reset to 0 and that Grid is skipped without advancing
          // the column number.
          if (index >= itemscontrol.Items.Count)
          {
            index = 0;
            continue;
          }

          var item = grid.DataContext as ColumnModel;

          if (item == null)
            continue;

          if (item.IsChecked ?? false)
          {
            var element =
              new XElement(
                "item",
                new XAttribute(
                  "column",
                  numb.ToString()));

            // Matches on the first attribute, which must be the column number; SingleOrDefault
            // throws if two entries share a column.
            var child = list.Where(p => p.FirstAttribute.Value == numb.ToString())
              .SingleOrDefault();

            // An existing entry for this column is taken out and added again with its new index.
            if (child != null)
            {
              element = child;
              list.Remove(element);
            }

            list.Add(element);

            // index vom datagrid
            element.SetAttributeValue("index", index++);
          }

          // Counts every Grid with a ColumnModel context, checked or not, so column numbers track
          // position.
          numb++;
        }
      }
    }

    /// <summary>
    /// The scope's parameters are those of the device's parts (base device and extensions).
    /// </summary>
    internal void RefreshParameters()
    {
      Items.Clear();
      PlvcBase.Init();
      foreach (string deviceName in new[] { BaseDevice, Extension1, Extension2, Extension3 }.Where(p => !string.IsNullOrWhiteSpace(p)))
        ProcessDevice(PlvcBase.Devices, this, deviceName, OnSelectEvent, OnUnSelectEvent);
    }
  }
}
