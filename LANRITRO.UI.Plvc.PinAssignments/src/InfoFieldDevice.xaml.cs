/*
 * A WPF user control that shows a device's pin assignment, display name, type, remarks and a
 * header, all stored as dependency properties so XAML can bind to them. After construction, Init
 * hooks the control to a source object's change events, and each event copies the source's current
 * display name or remarks into the matching property. Changing DeviceRemarks raises this control's
 * own RemarkChanged, and the display-name text handler raises DisplayNameChanged, so one instance
 * can also act as the source passed to another instance's Init.
 */
using LANRITRO.Configuration;
using LANRITRO.UI.Interfaces;
using log4net;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Plvc.PinAssignments
{
  /// <summary>
  /// Interaction logic for InfoFieldDevice.xaml
  /// </summary>
  public partial class InfoFieldDevice : UserControl, IHasDeviceRemarks, IHasDisplayName, IHasEventDisplayNameChanged, IHasEventRemarkChanged
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(InfoFieldDevice));
    /// <summary>
    /// Owner type passed to every DependencyProperty.Register call below, so each property is
    /// registered on this control class.
    /// </summary>
    private static readonly Type thisType = typeof(InfoFieldDevice);

    public event EventHandler DisplayNameChanged;
    public event EventHandler RemarkChanged;

    /// <summary>
    /// Each property callback except the one for DeviceRemarks has an empty body, so these
    /// properties only hold values for binding. The string properties start as null because no
    /// default value is given.
    /// </summary>
    public static readonly DependencyProperty PinAssignmentProperty =
        DependencyProperty.Register(
        "PinAssignment",
        typeof(String),
        thisType,
        new PropertyMetadata(OnPinAssignmentChanged));

    public String PinAssignment
    {
      get { return (String)GetValue(PinAssignmentProperty); }
      set { SetValue(PinAssignmentProperty, value); }
    }

    private static void OnPinAssignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty DisplayNameProperty =
        DependencyProperty.Register(
        "DisplayName",
        typeof(String),
        thisType,
        new PropertyMetadata(OnDisplayNameChanged));

    public String DisplayName
    {
      get { return (String)GetValue(DisplayNameProperty); }
      set { SetValue(DisplayNameProperty, value); }
    }

    private static void OnDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty DeviceTypeProperty =
        DependencyProperty.Register(
        "DeviceType",
        typeof(String),
        thisType,
        new PropertyMetadata(OnDeviceTypeChanged));

    public String DeviceType
    {
      get { return (String)GetValue(DeviceTypeProperty); }
      set { SetValue(DeviceTypeProperty, value); }
    }

    private static void OnDeviceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }


    public static readonly DependencyProperty DeviceRemarksProperty =
        DependencyProperty.Register(
        "DeviceRemarks",
        typeof(String),
        thisType,
        new PropertyMetadata(OnDeviceRemarksChanged));

    public String DeviceRemarks
    {
      get { return (String)GetValue(DeviceRemarksProperty); }
      set { SetValue(DeviceRemarksProperty, value); }
    }

    private static void OnDeviceRemarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      InfoFieldDevice that = (InfoFieldDevice)d;
      // WPF calls this callback only when the stored value actually changes. Setting the same
      // remarks text twice therefore raises RemarkChanged once, whether the value came from code,
      // a binding or OnRemarkChanged.
      that.RemarkChanged?.Invoke(that, EventArgs.Empty);
    }

    public static readonly DependencyProperty InfoFieldHeaderProperty =
        DependencyProperty.Register(
        "InfoFieldHeader",
        typeof(object),
        thisType,
        new PropertyMetadata(OnInfoFieldHeaderChanged));

    public object InfoFieldHeader
    {
      get { return (object)GetValue(InfoFieldHeaderProperty); }
      set { SetValue(InfoFieldHeaderProperty, value); }
    }

    private static void OnInfoFieldHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public String TextName { get; }

    public String TextType { get; }

    public String TextRemarks { get; }


    /// <summary>
    /// No default is given, so the three IsEnabled flags start as false until something sets or
    /// binds them.
    /// </summary>
    public static readonly DependencyProperty IsEnabledDisplayNameProperty =
        DependencyProperty.Register(
        "IsEnabledDisplayName",
        typeof(bool),
        thisType,
        new PropertyMetadata(OnIsEnabledDisplayNameChanged));

    public bool IsEnabledDisplayName
    {
      get { return (bool)GetValue(IsEnabledDisplayNameProperty); }
      set { SetValue(IsEnabledDisplayNameProperty, value); }
    }

    private static void OnIsEnabledDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty IsEnabledDeviceTypeProperty =
        DependencyProperty.Register(
        "IsEnabledDeviceType",
        typeof(bool),
        thisType,
        new PropertyMetadata(OnIsEnabledDeviceTypeChanged));

    public bool IsEnabledDeviceType
    {
      get { return (bool)GetValue(IsEnabledDeviceTypeProperty); }
      set { SetValue(IsEnabledDeviceTypeProperty, value); }
    }

    private static void OnIsEnabledDeviceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    public static readonly DependencyProperty IsEnabledDeviceRemarksProperty =
        DependencyProperty.Register(
        "IsEnabledDeviceRemarks",
        typeof(bool),
        thisType,
        new PropertyMetadata(OnIsEnabledDeviceRemarksChanged));

    public bool IsEnabledDeviceRemarks
    {
      get { return (bool)GetValue(IsEnabledDeviceRemarksProperty); }
      set { SetValue(IsEnabledDeviceRemarksProperty, value); }
    }

    private static void OnIsEnabledDeviceRemarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }


    public InfoFieldDevice()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Subscribes to whichever of the two event interfaces the object implements; an object
    /// implementing neither, or null, subscribes to nothing. The method returns true for any input.
    /// For example, passing another InfoFieldDevice hooks both of its events, so its name and
    /// remark edits flow into this control.
    /// </summary>
    public bool Init(Object o)
    {
      if (o is IHasEventDisplayNameChanged hasDisplayName)
      {
        hasDisplayName.DisplayNameChanged += OnDisplayNameChanged;
      }

      if (o is IHasEventRemarkChanged iHasDeviceRemarks)
      {
        iHasDeviceRemarks.RemarkChanged += OnRemarkChanged;
      }

      return true;
    }

    /// <summary>
    /// Shares its name with the static property callback above, but this overload has the plain
    /// (object, EventArgs) signature used by event handlers. The sender must also implement
    /// IHasDisplayName, otherwise the event is ignored.
    /// </summary>
    private void OnDisplayNameChanged(object sender, EventArgs e)
    {
      if (sender is IHasDisplayName display)
        DisplayName = display.DisplayName;
    }

    private void OnRemarkChanged(object sender, EventArgs e)
    {
      // Assigning here goes through OnDeviceRemarksChanged, so this control's RemarkChanged fires
      // and the change passes on to any control subscribed to this one.
      if (sender is IHasDeviceRemarks remark)
        DeviceRemarks = remark.DeviceRemarks;
    }

    private void EventHandler_DisplayName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      // Carries no new value; subscribers read DisplayName from this sender, as
      // OnDisplayNameChanged does.
      DisplayNameChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
