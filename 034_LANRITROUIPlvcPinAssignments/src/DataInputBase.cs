using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;


namespace LANRITRO.UI.Plvc.PinAssignments
{
  /// <summary>
  /// UserControl to input values of a <see cref="DeviceParameter"/>
  /// </summary>
  [DebuggerDisplay("{DeviceDatum.ParamName}")]
  public partial class DataInputBase : UserControl
  {


    #region Private types, constants and fields
    /// <summary>
    /// Owner type passed to every DependencyProperty.Register call below. The properties are
    /// registered once per process, so they are shared by all instances and derived controls.
    /// </summary>
    static readonly Type thisType = typeof(DataInputBase);

    /// <summary>
    /// Public event that notifies when the value has changed
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// Public event that notifies when the value of the <see cref="DisplayName"/> property has changed
    /// </summary>
    public event EventHandler DisplayNameChanged;

    #endregion


    #region Public properties

    /// <summary>
    /// Custom string to individually describe the object.
    /// If not set, the <see cref="DeviceParameter.NameOfRawParamFile"/> of corresponding <see cref="DeviceDatum"/> is used.
    /// </summary>
    public static readonly DependencyProperty CustomIdProperty = DependencyProperty.Register("CustomId", typeof(String), thisType, new PropertyMetadata(null));
    public String CustomId
    {
      get { return (String)GetValue(CustomIdProperty); }
      set { SetValue(CustomIdProperty, value); }
    }
    /// <summary>
    /// Name to display, e.g. on the left side of <see cref="DataInputBase"/> control
    /// </summary>
    public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(object), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDisplayNameChanged)));
    public   object DisplayName
    {
      get { return GetValue(DisplayNameProperty); }
      set { SetValue(DisplayNameProperty, value); }
    }
    /// <summary>
    /// Visibility of <see cref="DisplayName"/>
    /// </summary>
    public static readonly DependencyProperty DisplayNameVisibilityProperty = DependencyProperty.Register("DisplayNameVisibility", typeof(Visibility), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDisplayNameVisibilityChanged)));
    /// <summary>
    /// No default is given, so the value is the first Visibility member, Visible.
    /// </summary>
    public   Visibility DisplayNameVisibility
    {
      get { return (Visibility)GetValue(DisplayNameVisibilityProperty); }
      set { SetValue(DisplayNameVisibilityProperty, value); }
    }
    /// <summary>
    /// Gets or sets the font size of the <see cref="DataInputBase.DisplayName"/> displayed on the left
    /// </summary>
    public static readonly DependencyProperty DisplayNameFontSizeProperty = DependencyProperty.Register("DisplayNameFontSize", typeof(double), thisType,
      new PropertyMetadata((double)12.0, new PropertyChangedCallback(OnDisplayNameFontSizeChanged)));
    public   double DisplayNameFontSize
    {
      get { return (double)GetValue(DisplayNameFontSizeProperty); }
      set { SetValue(DisplayNameFontSizeProperty, value); }
    }
    /// <summary>
    /// Gets or sets the font weight of the <see cref="DataInputBase.DisplayName"/> displayed on the left
    /// </summary>
    public static readonly DependencyProperty DisplayNameFontWeightProperty = DependencyProperty.Register("DisplayNameFontWeight", typeof(FontWeight), thisType,
      new PropertyMetadata((new PropertyChangedCallback(OnDisplayNameFontWeightChanged))));
    public   FontWeight DisplayNameFontWeight
    {
      get { return (FontWeight)GetValue(DisplayNameFontWeightProperty); }
      set { SetValue(DisplayNameFontWeightProperty, value); }
    }

    /// <summary>
    /// Gets or sets the font size of the <see cref="DataInputBase.ValueComputedReadFromDevice"/> value displayed on the right
    /// </summary>
    public static readonly DependencyProperty DisplayValueFontSizeProperty = DependencyProperty.Register("DisplayValueFontSize", typeof(double), thisType,
      new PropertyMetadata((double)12.0, new PropertyChangedCallback(OnDisplayValueFontSizeChanged)));
    public double DisplayValueFontSize
    {
      get { return (double)GetValue(DisplayValueFontSizeProperty); }
      set { SetValue(DisplayValueFontSizeProperty, value); }
    }
    /// <summary>
    /// Gets or sets the font weight of the <see cref="DataInputBase.ValueComputedReadFromDevice"/> value displayed on the right
    /// </summary>
    public static readonly DependencyProperty DisplayValueFontWeightProperty = DependencyProperty.Register("DisplayValueFontWeight", typeof(FontWeight), thisType,
      new PropertyMetadata((new PropertyChangedCallback(OnDisplayValueFontWeightChanged))));
    public   FontWeight DisplayValueFontWeight
    {
      get { return (FontWeight)GetValue(DisplayValueFontWeightProperty); }
      set { SetValue(DisplayValueFontWeightProperty, value); }
    }
    /// <summary>
    /// Gets or sets the unit string of the readonly <see cref="DataInputBase.ValueComputedReadFromDevice"/> value displayed on the right
    /// </summary>
    public static readonly DependencyProperty DisplayValueUnitProperty = DependencyProperty.Register("DisplayValueUnit", typeof(String), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDisplayValueUnitChanged)));
    public   String DisplayValueUnit
    {
      get { return (String)GetValue(DisplayValueUnitProperty); }
      set { SetValue(DisplayValueUnitProperty, value); }
    }
    /// <summary>
    /// Value of <see cref="DeviceDatum.ValueComputedReadFromDevice"/>
    /// </summary>
    public static readonly DependencyProperty ValueComputedReadFromDeviceProperty = DependencyProperty.Register("ValueComputedReadFromDevice", typeof(object), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnValueComputedReadFromDeviceChanged)));
    public   object ValueComputedReadFromDevice
    {
      get { return GetValue(ValueComputedReadFromDeviceProperty); }
      set { SetValue(ValueComputedReadFromDeviceProperty, value); }
    }
    /// <summary>
    /// Value of <see cref="DeviceDatum.IsValid"/>
    /// </summary>
    public static readonly DependencyProperty ValueComputedReadFromDeviceIsValidProperty =
      DependencyProperty.Register("ValueComputedReadFromDeviceIsValid", typeof(bool), thisType,
                                  new PropertyMetadata(new PropertyChangedCallback(OnValueComputedReadFromDeviceIsValidChanged)));
    /// <summary>
    /// No default is given, so a fresh control reports the device value as invalid (false) until it
    /// is set.
    /// </summary>
    public   bool ValueComputedReadFromDeviceIsValid
    {
      get { return (bool)GetValue(ValueComputedReadFromDeviceIsValidProperty); }
      set { SetValue(ValueComputedReadFromDeviceIsValidProperty, value); }
    }


    /// <summary>
    /// Value of <see cref="DeviceParameter.IsVisible"/>
    /// </summary>
    public static readonly DependencyProperty DeviceParameterIsVisibleProperty = DependencyProperty.Register("DeviceParameterIsVisible", typeof(bool), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDeviceParameterIsVisibleChanged)));
    /// <summary>
    /// These flags default to false until they are assigned from the parameter.
    /// </summary>
    public   bool DeviceParameterIsVisible
    {
      get { return (bool)GetValue(DeviceParameterIsVisibleProperty); }
      set { SetValue(DeviceParameterIsVisibleProperty, value); }
    }
    /// <summary>
    /// Value of <see cref="DeviceParameter.IsReadable"/>
    /// </summary>
    public static readonly DependencyProperty DeviceParameterIsReadableProperty = DependencyProperty.Register("DeviceParameterIsReadable", typeof(bool), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDeviceParameterIsReadableChanged)));
    public   bool DeviceParameterIsReadable
    {
      get { return (bool)GetValue(DeviceParameterIsReadableProperty); }
      set { SetValue(DeviceParameterIsReadableProperty, value); }
    }
    /// <summary>
    /// Value of <see cref="DeviceParameter.IsWritable"/>
    /// </summary>
    public static readonly DependencyProperty DeviceParameterIsWritableProperty = DependencyProperty.Register("DeviceParameterIsWritable", typeof(bool), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDeviceParameterIsWritableChanged)));
    public   bool DeviceParameterIsWritable
    {
      get { return (bool)GetValue(DeviceParameterIsWritableProperty); }
      set { SetValue(DeviceParameterIsWritableProperty, value); }
    }
    /// <summary>
    /// Value of <see cref="DeviceParameter.IsRealTimeData"/>
    /// </summary>
    public static readonly DependencyProperty DeviceParameterIsRealTimeDataProperty = DependencyProperty.Register("DeviceParameterIsRealTimeData", typeof(bool), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDeviceParameterIsRealTimeDataChanged)));
    public   bool DeviceParameterIsRealTimeData
    {
      get { return (bool)GetValue(DeviceParameterIsRealTimeDataProperty); }
      set { SetValue(DeviceParameterIsRealTimeDataProperty, value); }
    }
    /// <summary>
    /// Are <see cref="ValueComputedReadFromDevice"/> and <see cref="ValueComputedEnteredByUser"/> equal?
    /// </summary>
    public bool ValuesAreEqual
    {
      get
      {
      // Cached flag. It is not recomputed from the two values on read.
      return valuesAreEqual;
      }
      // Every assignment raises ValueChanged, even when the flag keeps the same value. Subscribers
      // may therefore be notified repeatedly without an actual change.
      set
      {
        valuesAreEqual = value;
        ValueChanged?.Invoke(this, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Available to derived controls.
    /// </summary>
    protected DateTime DateTimeLastDatumIsValid;
    private bool valuesAreEqual;


    /// <summary>
    /// Should be an object of type <see cref="DataInputBase.DeviceParameter.DataType"/>
    /// </summary>
    public static readonly DependencyProperty ValueComputedEnteredByUserProperty = DependencyProperty.Register("ValueComputedEnteredByUser", typeof(object), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnValueComputedEnteredByUserChanged)));
    /// <summary>
    /// Untyped. The object stored should match the parameter's data type, because nothing here
    /// converts it.
    /// </summary>
    public   object ValueComputedEnteredByUser
    {
      get { return GetValue(ValueComputedEnteredByUserProperty); }
      set { SetValue(ValueComputedEnteredByUserProperty, value); }
    }

    /// <summary>
    /// Set the border brush of the TextBox, depending on whether the value entered is equal to the value in the device
    /// </summary>
    public static readonly DependencyProperty UserInputColorProperty = DependencyProperty.Register("UserInputColor", typeof(Brush), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnUserInputColorChanged)));
    public   Brush UserInputColor
    {
      get { return (Brush)GetValue(UserInputColorProperty); }
      set { SetValue(UserInputColorProperty, value); }
    }

    public static readonly DependencyProperty DataInputBackgroundProperty = DependencyProperty.Register("DataInputBackground", typeof(SolidColorBrush), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnDataInputBackgroundChanged)));
    /// <summary>
    /// Typed as SolidColorBrush rather than Brush, so only solid colors can be assigned.
    /// </summary>
    public SolidColorBrush DataInputBackground
    {
      get { return (SolidColorBrush)GetValue(DataInputBackgroundProperty); }
      set { SetValue(DataInputBackgroundProperty, value); }
    }

    public static readonly DependencyProperty ImageSourceButtonUpProperty = DependencyProperty.Register("ImageSourceButtonUp", typeof(BitmapImage), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnImageSourceButtonUpChanged)));
    public   BitmapImage ImageSourceButtonUp
    {
      get { return (BitmapImage)GetValue(ImageSourceButtonUpProperty); }
      set { SetValue(ImageSourceButtonUpProperty, value); }
    }

    public static readonly DependencyProperty ImageSourceButtonDownProperty = DependencyProperty.Register("ImageSourceButtonDown", typeof(BitmapImage), thisType,
      new PropertyMetadata(new PropertyChangedCallback(OnImageSourceButtonDownChanged)));
    public   BitmapImage ImageSourceButtonDown
    {
      get { return (BitmapImage)GetValue(ImageSourceButtonDownProperty); }
      set { SetValue(ImageSourceButtonDownProperty, value); }
    }

    /// <summary>
    /// Backing field, written only through the DeviceParameter setter so the datum stays in step.
    /// </summary>
    private DeviceParameter deviceParameter;
    public   DeviceParameter DeviceParameter
    {
      get { return deviceParameter; }
      // Setting the parameter always replaces the datum as well. A null parameter passes a null
      // datum on, so DeviceDatum never refers to the datum of a previous parameter.
      protected set 
      {
        deviceParameter = value;
        if(deviceParameter != null)
          SetDatum(deviceParameter.Datum);
        else
          SetDatum(null);
      }
    }

    private DeviceDatum deviceDatum;
    public   DeviceDatum DeviceDatum 
    {
      [DebuggerStepThrough]
      get 
      { 
        return deviceDatum; 
      }
      [DebuggerStepThrough]
      private set { deviceDatum = value; }
    }

    private bool isEditing;
    public   bool IsEditing 
    {
      get 
      { 
        return isEditing; 
      }
      // Only derived controls mark whether an edit is in progress.
      protected set 
      { 
        isEditing = value; 
      }
    }
    #endregion


    /// <summary>
    /// Protected, so the control is only created through a derived input type.
    /// </summary>
    protected DataInputBase()
    {
      // The datum is subscribed only when the control is loaded. A datum assigned after Loaded is
      // not subscribed until the next Loaded. Each Loaded adds one handler, so it must be balanced
      // by the Unloaded removal to avoid duplicate notifications.
      Loaded += delegate { if(DeviceDatum != null) DeviceDatum.ValueChanged += EventHandler_DeviceDatum_ValueChanged; IsEnabled = true; };
      // Unsubscribing on Unloaded stops the datum's event from holding a reference to this control
      // once it leaves the visual tree. IsEnabled is cleared only when a datum is present, so a
      // control without a datum keeps its enabled state.
      Unloaded += delegate { if(DeviceDatum != null) { DeviceDatum.ValueChanged -= EventHandler_DeviceDatum_ValueChanged; IsEnabled = false; } };
    }


    /// <summary>
    /// The default accepts any argument, including null, and reports success. Derived controls
    /// override it to bind their parameter.
    /// </summary>
    public virtual bool Init(object o)
    {
      return true;
    }

    /// <summary>
    /// The default does nothing with the count.
    /// </summary>
    public virtual void Check(int numberOfParameters)
    {
    }


    #region Private Methods

    /// <summary>
    /// Static and mutable, so a change made through any instance applies to every input control.
    /// </summary>
    protected static int ValueChangePerClick = 1;


    #region Dependency Properties

    #region DisplayNameVisibility
    /// <summary>
    /// The property-changed callbacks in this region are empty. Setting these dependency properties
    /// only stores the value, and any visual effect comes from bindings.
    /// </summary>
    private  static void OnDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    private static void OnDisplayNameVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DisplayNameFontSizeChanged
    private static void OnDisplayNameFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DisplayNameFontWeightChanged
    private static void OnDisplayNameFontWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DisplayValueFontSizeChanged
    private static void OnDisplayValueFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DisplayValueFontWeightChanged
    private static void OnDisplayValueFontWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    private static void OnDisplayValueUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region ValueComputedReadFromDeviceChanged
    private static void OnValueComputedReadFromDeviceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region ValueComputedReadFromDeviceIsValidChanged
    private static void OnValueComputedReadFromDeviceIsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DeviceParameterIsVisibleChanged
    private static void OnDeviceParameterIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DeviceParameterIsReadableChanged
    private static void OnDeviceParameterIsReadableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DeviceParameterIsWritableChanged
    private static void OnDeviceParameterIsWritableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region DeviceParameterIsRealTimeDataChanged
    private static void OnDeviceParameterIsRealTimeDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion


    #region ValuesAreEqual

    private DateTime dateTimeLastValueChange;

    #endregion
    #region ValueComputedEnteredByUserChanged

    /// <summary>
    /// Update the color of the TextBox for value switching
    /// </summary>
    /// <param name="d">DataInputBase</param>
    /// <param name="e">Event Arguments</param>
    private static void OnValueComputedEnteredByUserChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion
    #region UserInputColorChanged
    private static void OnUserInputColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
    #endregion

    private static void OnDataInputBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    private static void OnImageSourceButtonUpChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    private static void OnImageSourceButtonDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

    /// <summary>
    /// Static and mutable names used to select brushes for the input states. A reassignment affects
    /// all instances.
    /// </summary>
    protected static string BrushInValid = "InValidBrush";
    protected static string BrushOkay = "OkayBrush";
    protected static string BrushChange = "ChangeBrush";
    protected static string BrushError = "ErrorBrush";
    protected static string BrushOKBOOL = "OkBoolBrush";
    #endregion

    #endregion


    #region Protected Methods

    /// <summary>
    /// Empty in the base class. Derived controls override it to react to datum updates, which
    /// arrive only while the control is loaded.
    /// </summary>
    protected virtual void EventHandler_DeviceDatum_ValueChanged(object sender, EventArgs e) { }

    /// <summary>
    /// Changes the value, checks valid change limits
    /// </summary>
    /// <param name="diff">int</param>
    protected virtual void ChangeValue(int diff) { }

    /// <summary>
    /// Checks if user entered values are valid
    /// </summary>
    /// <param name="deviceDatum"><see cref="DeviceDatum"/></param>
    /// <param name="valueComputedReadFromDevice">Value read from device</param>
    /// <param name="valueComputedEnteredByUser">Value entered by user</param>
    /// <returns>True if the values are valid</returns>
    private bool? CheckValuesEqual_UserInput(DeviceDatum deviceDatum, object valueComputedReadFromDevice, object valueComputedEnteredByUser) { return null; }

    /// <summary>
    /// The mouse, popup, wheel, button and key handlers below are empty in the base class and are
    /// not virtual except where marked. Derived controls cannot change the non-virtual ones.
    /// </summary>
    protected void EventHandler_MouseRightButtonDown(object sender, MouseButtonEventArgs e) { }

    protected void EventHandler_MouseMove(object sender, MouseEventArgs e) { }

    private void HandlePopup(UIElement uielement) { }

    private Grid GetPopUpContent(DeviceDatum deviceDatum, DeviceParameter deviceParameter) { return null; }

    protected void DataInput_MouseWheel(object sender, MouseWheelEventArgs e) { }

    /// <summary>
    /// Hook for derived controls. The base implementation ignores the flag.
    /// </summary>
    protected virtual void ProcessValueComputedReadFromDeviceIsValidChanged(bool isvalid)
    {
    }

    protected  void ButtonClickUp(object sender, EventArgs e) { }

    protected  void ButtonClickDown(object sender, EventArgs e) { }


    protected void TextBox_PreviewKeyDown(object sender, KeyEventArgs e) { }

    protected virtual void TextBox_GotFocus(object sender, RoutedEventArgs e) { }

    protected virtual void TextBox_LostFocus(object sender, RoutedEventArgs e) { }


    #endregion


    private Popup popup;

    /// <summary>
    /// Step sizes per input (plain, shift and page, up and down). They start at zero, so a derived
    /// control must assign them.
    /// </summary>
    protected int ValuePlus;
    protected int ValueShiftPlus;
    protected int ValuePageUp;
    protected int ValueMinus;
    protected int ValueShiftMinus;
    protected int ValuePageDown;
  }
}
