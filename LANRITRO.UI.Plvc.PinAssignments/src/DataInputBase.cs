using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI.Plvc.WatchControl;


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
          SetDatum(Data?.Get(deviceParameter.ParamName));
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

    #region What the screen gives the editor

    /// <summary>
    /// The catalogue parameters of the device and the name of the one edited.
    /// </summary>
    public List<DeviceParameter> DeviceParameters { get; set; }
    public string ParamName { get; set; }
    public bool IsRealtimeData { get; set; }
    public ulong? AccessLevel { get; set; }
    public string LocalCode { get; set; }

    /// <summary>
    /// The values the parameter can take, with their texts, and the index of the one chosen.
    /// </summary>
    public List<KeyValuePair<int, string>> ListData { get; set; }
    public int? ValueIndex { get; set; }
    public int? ParamMinValue { get; set; }
    public int? ParamMaxValue { get; set; }

    /// <summary>
    /// The device's data, which hold the datum of the parameter.
    /// </summary>
    public DeviceData Data { get; private set; }

    /// <summary>
    /// The screen that made the editor and hosts it with its others (GetDataInput).
    /// </summary>
    public PlvcUserInterfaceBase WatchControlTable { get; set; }

    public FeedbackResult FeedbackResult { get; set; }

    /// <summary>
    /// Whether the device's value is valid, as the watch counts it.
    /// </summary>
    public IsValidEnum EnumIsValid => DeviceDatum == null ? IsValidEnum.isUnknown : DeviceDatum.IsValid ? IsValidEnum.isValid : IsValidEnum.isNotValid;

    public event EventHandler WidthDisplayNameColumnChanged;

    /// <summary>
    /// Setting a value (a table entry's key) writes it: the screen hears ValueChanged.
    /// </summary>
    public object Value
    {
      get { return ListData != null && ValueIndex != null && ValueIndex < ListData.Count ? ListData[(int)ValueIndex].Key : (object)null; }
      set
      {
        int index = ListData?.FindIndex(p => Equals(p.Key, Convert.ToInt32(value, CultureInfo.InvariantCulture))) ?? -1;
        ValueIndex = index < 0 ? null : index;
        if (ValueIndex != null)
          ValueComputedEnteredByUser = ListData[(int)ValueIndex].Value;
        CommitValue();
      }
    }

    /// <summary>
    /// The type the value entered is read as; null: the type of the device's value.
    /// </summary>
    protected Type DataType { get; private set; }

    protected object DataObject_Parameter => (object)DeviceParameter ?? DeviceDatum;

    /// <summary>
    /// Null while no datum is bound, else whether the device's value is valid.
    /// </summary>
    protected bool? DataObject_IsValidProject => DeviceDatum?.IsValid;

    /// <summary>
    /// Shows the device's value again and tells whether it is valid.
    /// </summary>
    protected bool IsDataObjectValid
    {
      get
      {
        ShowDatum();
        return DeviceDatum?.IsValid == true;
      }
    }

    /// <summary>
    /// The editor that takes a value chosen in a list (the editor itself), and whether the user
    /// chose it.
    /// </summary>
    protected DataInputBase PropCurrentParent => this;

    protected bool PropIsInputInitiatedByUser => IsKeyboardFocusWithin || IsMouseOver;

    /// <summary>
    /// The text field of the value entered, and the row of the editor: display name, value
    /// entered, arrows, value of the device and unit. A view of a derived editor that holds a
    /// ContentControl named InputContent shows the row there.
    /// </summary>
    protected TextBox TextBox { get; private set; }
    protected Grid InputGrid { get; private set; }

    #endregion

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
      BuildInput();
      Loaded += delegate { if (FindName("InputContent") is ContentControl content && content.Content == null && Content != InputGrid) content.Content = InputGrid; };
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
      BindData(o);
      return true;
    }

    /// <summary>
    /// As Init, with the type the value entered is read as.
    /// </summary>
    protected bool Init(object o, Type dataType)
    {
      DataType = dataType;
      BindData(o);
      return true;
    }

    /// <summary>
    /// Takes the device's data (or one datum) and the parameter of ParamName in them.
    /// </summary>
    private void BindData(object o)
    {
      if (o is DeviceData data)
      {
        Data = data;
        DeviceParameter = DeviceParameters?.FirstOrDefault(p => p.ParamName == ParamName);
        if (DeviceDatum == null)
          SetDatum(data.Get(ParamName));
      }
      else if (o is DeviceDatum datum)
      {
        SetDatum(datum);
      }
    }

    /// <summary>
    /// The datum the editor shows; its settings (access, unit) come from the parameter.
    /// </summary>
    protected void SetDatum(DeviceDatum datum)
    {
      if (DeviceDatum != null && IsLoaded)
        DeviceDatum.ValueChanged -= EventHandler_DeviceDatum_ValueChanged;
      DeviceDatum = datum;
      if (DeviceDatum != null && IsLoaded)
        DeviceDatum.ValueChanged += EventHandler_DeviceDatum_ValueChanged;
      if (DeviceParameter != null)
      {
        DisplayValueUnit = DeviceParameter.Unit;
        DeviceParameterIsVisible = DeviceParameter.IsVisible(AccessLevel);
        DeviceParameterIsReadable = DeviceParameter.IsReadable(AccessLevel);
        DeviceParameterIsWritable = DeviceParameter.IsWriteable(AccessLevel);
        DeviceParameterIsRealTimeData = IsRealtimeData;
      }
      ShowDatum();
    }

    /// <summary>
    /// Shows the device's value; the value entered follows it while the user does not type.
    /// </summary>
    private void ShowDatum()
    {
      DeviceDatum datum = DeviceDatum;
      if (datum == null)
        return;
      Dispatcher.BeginInvoke(new Action(() =>
      {
        ValueComputedReadFromDevice = datum.ValueComputed;
        ValueComputedReadFromDeviceIsValid = datum.IsValid;
        if (TextBox == null || !TextBox.IsKeyboardFocusWithin)
          ValueComputedEnteredByUser = ToDataType(datum.ValueComputed, CultureInfo.InvariantCulture) ?? datum.ValueComputed;
        if (datum.IsValid)
          DateTimeLastDatumIsValid = DateTime.Now;
      }));
    }

    /// <summary>
    /// Hands the value entered to the screen, which writes it when it differs from the device's.
    /// </summary>
    protected void CommitValue()
    {
      IsEditing = true;
      try
      {
        ValuesAreEqual = CheckValuesEqual_UserInput(DeviceDatum, ValueComputedReadFromDevice, ValueComputedEnteredByUser) != false;
      }
      finally
      {
        IsEditing = false;
      }
    }

    private void BuildInput()
    {
      InputGrid = new Grid();
      foreach (GridLength width in new[] { GridLength.Auto, new GridLength(80), GridLength.Auto, GridLength.Auto, GridLength.Auto })
        InputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });

      var displayName = new TextBlock { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
      displayName.SetBinding(TextBlock.TextProperty, new Binding(nameof(DisplayName)) { Source = this });
      displayName.SetBinding(VisibilityProperty, new Binding(nameof(DisplayNameVisibility)) { Source = this });
      displayName.SetBinding(TextBlock.FontSizeProperty, new Binding(nameof(DisplayNameFontSize)) { Source = this });
      displayName.SizeChanged += (sender, e) => WidthDisplayNameColumnChanged?.Invoke(this, new EventArgs_WidthDisplayNameColumnChanged { ActualWidth = e.NewSize.Width });
      InputGrid.Children.Add(displayName);

      TextBox = new TextBox { Margin = new Thickness(2), BorderThickness = new Thickness(2) };
      TextBox.SetBinding(TextBox.TextProperty, new Binding(nameof(ValueComputedEnteredByUser)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, Converter = new TextToValueConverter(this) });
      TextBox.SetBinding(BorderBrushProperty, new Binding(nameof(UserInputColor)) { Source = this });
      TextBox.SetBinding(TextBoxBase.IsReadOnlyProperty, new Binding(nameof(DeviceParameterIsWritable)) { Source = this, Converter = new LANRITRO.UI.ValueConverter.InvertBoolConverter() });
      TextBox.PreviewKeyDown += TextBox_PreviewKeyDown;
      TextBox.GotFocus += TextBox_GotFocus;
      TextBox.LostFocus += TextBox_LostFocus;
      Grid.SetColumn(TextBox, 1);
      InputGrid.Children.Add(TextBox);

      var arrows = new StackPanel { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Center };
      var up = new RepeatButton { Content = "\u25B2", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
      var down = new RepeatButton { Content = "\u25BC", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
      up.Click += ButtonClickUp;
      down.Click += ButtonClickDown;
      arrows.Children.Add(up);
      arrows.Children.Add(down);
      arrows.SetBinding(IsEnabledProperty, new Binding(nameof(DeviceParameterIsWritable)) { Source = this });
      Grid.SetColumn(arrows, 2);
      InputGrid.Children.Add(arrows);

      var valueRead = new TextBlock { Margin = new Thickness(6, 2, 2, 2), VerticalAlignment = VerticalAlignment.Center };
      valueRead.SetBinding(TextBlock.TextProperty, new Binding(nameof(ValueComputedReadFromDevice)) { Source = this });
      valueRead.SetBinding(TextBlock.FontSizeProperty, new Binding(nameof(DisplayValueFontSize)) { Source = this });
      Grid.SetColumn(valueRead, 3);
      InputGrid.Children.Add(valueRead);

      var unit = new TextBlock { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
      unit.SetBinding(TextBlock.TextProperty, new Binding(nameof(DisplayValueUnit)) { Source = this });
      Grid.SetColumn(unit, 4);
      InputGrid.Children.Add(unit);

      Content = InputGrid;
      MouseWheel += DataInput_MouseWheel;
      MouseRightButtonDown += EventHandler_MouseRightButtonDown;
      MouseMove += EventHandler_MouseMove;
    }

    /// <summary>
    /// Shows the value entered as text and reads the text as the editor's type (the type given
    /// to Init, else that of the device's value); text that does not parse keeps the value.
    /// </summary>
    private sealed class TextToValueConverter : IValueConverter
    {
      private readonly DataInputBase owner;

      public TextToValueConverter(DataInputBase owner) { this.owner = owner; }

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString();

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
        return owner.ToDataType(value, culture) ?? DependencyProperty.UnsetValue;
      }
    }

    /// <summary>
    /// The value as the editor's type (the type given to Init, else that of the device's value);
    /// null when it does not convert. A number is rounded to a whole one for an integer type.
    /// </summary>
    private object ToDataType(object value, CultureInfo culture)
    {
      Type type = DataType ?? DeviceDatum?.ValueComputed?.GetType() ?? typeof(string);
      try
      {
        if ((type == typeof(int) || type == typeof(uint)) && !(value is string))
          value = Math.Round(System.Convert.ToDouble(value, culture));
        return value == null ? null : System.Convert.ChangeType(value, type == typeof(uint) ? typeof(int) : type, culture);
      }
      catch (Exception)
      {
        return null;
      }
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
    private static void OnValueComputedReadFromDeviceIsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((DataInputBase)d).ProcessValueComputedReadFromDeviceIsValidChanged((bool)e.NewValue); }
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
    private static void OnValueComputedEnteredByUserChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      DataInputBase that = (DataInputBase)d;
      bool? equal = that.CheckValuesEqual_UserInput(that.DeviceDatum, that.ValueComputedReadFromDevice, e.NewValue);
      string brush = equal == null ? BrushInValid : equal == true ? (that.ValueComputedReadFromDeviceIsValid ? BrushOkay : BrushError) : BrushChange;
      that.UserInputColor = that.TryFindResource(brush) as Brush ?? (equal == null ? Brushes.Gray : equal == true ? Brushes.Green : Brushes.Orange);
      that.dateTimeLastValueChange = DateTime.Now;
    }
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
    protected virtual void EventHandler_DeviceDatum_ValueChanged(object sender, EventArgs e) { ShowDatum(); }

    /// <summary>
    /// Changes the value, checks valid change limits
    /// </summary>
    /// <param name="diff">int</param>
    protected virtual void ChangeValue(int diff)
    {
      // A number steps by diff within the datum's limits; any other value stays.
      if (ValueComputedEnteredByUser is bool || !(ValueComputedEnteredByUser is IConvertible convertible) || ValueComputedEnteredByUser is string)
        return;
      double value = convertible.ToDouble(CultureInfo.InvariantCulture) + diff;
      if (DeviceDatum?.MinValueComputed is IConvertible min)
        value = Math.Max(value, min.ToDouble(CultureInfo.InvariantCulture));
      if (DeviceDatum?.MaxValueComputed is IConvertible max)
        value = Math.Min(value, max.ToDouble(CultureInfo.InvariantCulture));
      ValueComputedEnteredByUser = System.Convert.ChangeType(value, ValueComputedEnteredByUser.GetType(), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Checks if user entered values are valid
    /// </summary>
    /// <param name="deviceDatum"><see cref="DeviceDatum"/></param>
    /// <param name="valueComputedReadFromDevice">Value read from device</param>
    /// <param name="valueComputedEnteredByUser">Value entered by user</param>
    /// <returns>True if the values are valid</returns>
    private bool? CheckValuesEqual_UserInput(DeviceDatum deviceDatum, object valueComputedReadFromDevice, object valueComputedEnteredByUser)
    {
      if (deviceDatum == null || valueComputedEnteredByUser == null)
        return null;
      if (valueComputedReadFromDevice is IConvertible read && valueComputedEnteredByUser is IConvertible entered && !(read is string) && !(entered is string))
      {
        try
        {
          return read.ToDouble(CultureInfo.InvariantCulture) == entered.ToDouble(CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
        }
      }
      return Equals(valueComputedReadFromDevice?.ToString(), valueComputedEnteredByUser.ToString());
    }

    /// <summary>
    /// The mouse, popup, wheel, button and key handlers below are empty in the base class and are
    /// not virtual except where marked. Derived controls cannot change the non-virtual ones.
    /// </summary>
    protected void EventHandler_MouseRightButtonDown(object sender, MouseButtonEventArgs e) { HandlePopup(this); }

    protected void EventHandler_MouseMove(object sender, MouseEventArgs e)
    {
      // The details close once the mouse leaves the editor.
      if (popup != null && popup.IsOpen && !IsMouseOver)
        popup.IsOpen = false;
    }

    /// <summary>
    /// Shows the details of the datum and the parameter beside the element.
    /// </summary>
    private void HandlePopup(UIElement uielement)
    {
      if (popup == null)
        popup = new Popup { StaysOpen = false, Placement = PlacementMode.Mouse };
      popup.PlacementTarget = uielement;
      popup.Child = new Border { Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Child = GetPopUpContent(DeviceDatum, DeviceParameter) };
      popup.IsOpen = true;
    }

    private Grid GetPopUpContent(DeviceDatum deviceDatum, DeviceParameter deviceParameter)
    {
      var grid = new Grid { Margin = new Thickness(4) };
      grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
      grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
      var rows = new List<Tuple<string, object>>
      {
        Tuple.Create<string, object>("Name", deviceDatum?.ParamName ?? deviceParameter?.ParamName),
        Tuple.Create<string, object>("Value", deviceDatum?.Value),
        Tuple.Create<string, object>("Value computed", deviceDatum?.ValueComputed),
        Tuple.Create<string, object>("Min", deviceDatum?.MinValueComputed),
        Tuple.Create<string, object>("Max", deviceDatum?.MaxValueComputed),
        Tuple.Create<string, object>("Unit", deviceParameter?.Unit),
        Tuple.Create<string, object>("Valid", deviceDatum?.IsValid),
        Tuple.Create<string, object>("Updated", deviceDatum?.DateTime),
      };
      for (int i = 0; i < rows.Count; i++)
      {
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        var name = new TextBlock { Text = rows[i].Item1, Margin = new Thickness(2, 0, 8, 0) };
        var value = new TextBlock { Text = rows[i].Item2?.ToString() };
        Grid.SetRow(name, i);
        Grid.SetRow(value, i);
        Grid.SetColumn(value, 1);
        grid.Children.Add(name);
        grid.Children.Add(value);
      }
      return grid;
    }

    protected void DataInput_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (!DeviceParameterIsWritable)
        return;
      ChangeValue(e.Delta > 0 ? ValueChangePerClick : -ValueChangePerClick);
      CommitValue();
      e.Handled = true;
    }

    /// <summary>
    /// Hook for derived controls. The base implementation ignores the flag.
    /// </summary>
    protected virtual void ProcessValueComputedReadFromDeviceIsValidChanged(bool isvalid)
    {
    }

    protected  void ButtonClickUp(object sender, EventArgs e) { ChangeValue(ValueChangePerClick); CommitValue(); }

    protected  void ButtonClickDown(object sender, EventArgs e) { ChangeValue(-ValueChangePerClick); CommitValue(); }


    /// <summary>
    /// Enter writes the text, the arrow keys step the value.
    /// </summary>
    protected void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case System.Windows.Input.Key.Enter:
          (sender as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
          CommitValue();
          e.Handled = true;
          break;
        case System.Windows.Input.Key.Up:
          ButtonClickUp(sender, e);
          e.Handled = true;
          break;
        case System.Windows.Input.Key.Down:
          ButtonClickDown(sender, e);
          e.Handled = true;
          break;
      }
    }

    protected virtual void TextBox_GotFocus(object sender, RoutedEventArgs e) { }

    protected virtual void TextBox_LostFocus(object sender, RoutedEventArgs e) { CommitValue(); }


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
