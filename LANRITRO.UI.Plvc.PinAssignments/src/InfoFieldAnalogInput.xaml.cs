using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.UI.Base;
using LANRITRO.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Interaktionslogik für InfoFieldAnalogInput.xaml
    /// </summary>
    public partial class InfoFieldAnalogInput : UserControl, IHasDisplayName, IHasDeviceRemarks, IHasEventDisplayNameChanged, IHasEventRemarkChanged, IHasEventValueChanged
    {
        #region Attributes:

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(InfoFieldAnalogInput));
        /// <summary>
        /// This field must stay declared above every DependencyProperty.Register call that uses it.
        /// Static field initializers run in textual order, so moving it below them would pass null
        /// as the owner type.
        /// </summary>
        private static readonly Type thisType = typeof(InfoFieldAnalogInput);

        #endregion

        #region Properties:

        public string PinAssignment
        {
            // The cast throws if a non-string value is stored through SetValue.
            get { return (string)GetValue(PinAssignmentProperty); }
            set { SetValue(PinAssignmentProperty, value); }
        }
        /// <summary>
        /// Register of the property 'PinAssignment'.
        /// </summary>
        public static readonly DependencyProperty PinAssignmentProperty = DependencyProperty.Register("PinAssignment", typeof(string), thisType, new PropertyMetadata(OnPinAssignmentChanged));
        /// <summary>
        /// Gets called after the 'PinAssignment' property has been changed.
        /// </summary>
        private static void OnPinAssignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public string DisplayName
        {
            get { return (string)GetValue(DisplayNameProperty); }
            set { SetValue(DisplayNameProperty, value); }
        }
        /// <summary>
        /// Register of the property 'DisplayName'.
        /// </summary>
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), thisType, new PropertyMetadata(OnDisplayNameChanged));
        /// <summary>
        /// Gets called after the 'DisplayName' property has been changed.
        /// </summary>
        private static void OnDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public string DeviceType
        {
            get { return (string)GetValue(DeviceTypeProperty); }
            set { SetValue(DeviceTypeProperty, value); }
        }
        /// <summary>
        /// Register of the property 'DeviceType'.
        /// </summary>
        public static readonly DependencyProperty DeviceTypeProperty = DependencyProperty.Register("DeviceType", typeof(string), thisType, new PropertyMetadata(OnDeviceTypeChanged));
        /// <summary>
        /// Gets called after the 'DeviceType' property has been changed.
        /// </summary>
        private static void OnDeviceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public string DeviceRemarks
        {
            get { return (string)GetValue(DeviceRemarksProperty); }
            set { SetValue(DeviceRemarksProperty, value); }
        }
        /// <summary>
        /// Register of the property 'DeviceRemarks'.
        /// </summary>
        public static readonly DependencyProperty DeviceRemarksProperty = DependencyProperty.Register("DeviceRemarks", typeof(string), thisType, new PropertyMetadata(OnDeviceRemarksChanged));
        /// <summary>
        /// Gets called after the 'DeviceRemarks' property has been changed.
        /// </summary>
        private static void OnDeviceRemarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InfoFieldAnalogInput that = (InfoFieldAnalogInput)d;
            that.RemarkChanged?.Invoke(that, EventArgs.Empty);
        }

        /// <summary>
        /// The header is typed object, so any content, not only text, can be supplied.
        /// </summary>
        public object InfoFieldHeader
        {
            get { return GetValue(InfoFieldHeaderProperty); }
            set { SetValue(InfoFieldHeaderProperty, value); }
        }
        /// <summary>
        /// Register of the property 'InfoFieldHeader'.
        /// </summary>
        public static readonly DependencyProperty InfoFieldHeaderProperty = DependencyProperty.Register("InfoFieldHeader", typeof(object), thisType, new PropertyMetadata(OnInfoFieldHeaderChanged));
        /// <summary>
        /// Gets called after the 'InfoFieldHeader' property has been changed.
        /// </summary>
        private static void OnInfoFieldHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public List<object> DeviceAnalogInputTypes
        {
            // The "as" cast yields null instead of throwing when the stored value is not a
            // List<object>, so callers must handle null.
            get { return GetValue(DeviceAnalogInputTypesProperty) as List<object>; }
            set { SetValue(DeviceAnalogInputTypesProperty, value); }
        }
        /// <summary>
        /// Register of the property 'DeviceAnalogInputTypes'.
        /// </summary>
        public static readonly DependencyProperty DeviceAnalogInputTypesProperty = DependencyProperty.Register("DeviceAnalogInputTypes", typeof(List<object>), thisType, new PropertyMetadata(OnDeviceAnalogInputTypesChanged));
        /// <summary>
        /// Gets called after the 'DeviceAnalogInputTypes' property has been changed.
        /// </summary>
        private static void OnDeviceAnalogInputTypesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The value is typed object so that it can bind to the List&lt;object&gt; items. The
        /// drop-down handler only ever stores a DeviceAnalogInputType.
        /// </summary>
        public object DeviceAnalogInputType
        {
            get { return GetValue(DeviceAnalogInputTypeProperty); }
            set { SetValue(DeviceAnalogInputTypeProperty, value); }
        }

        /// <summary>
        /// Register of the property 'DeviceAnalogInputType'.
        /// </summary>
        public static readonly DependencyProperty DeviceAnalogInputTypeProperty = DependencyProperty.Register("DeviceAnalogInputType", typeof(object), thisType, new PropertyMetadata(OnDeviceAnalogInputTypeChanged));
        /// <summary>
        /// Gets called after the 'DeviceAnalogInputType' property has been changed.
        /// </summary>
        private static void OnDeviceAnalogInputTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InfoFieldAnalogInput)d).ProcessDeviceAnalogInputTypeChanged(e.NewValue);
        }

        public object DeviceAnalogInputTypeValue
        {
            get { return GetValue(DeviceAnalogInputTypeValueProperty); }
            set { SetValue(DeviceAnalogInputTypeValueProperty, value); }
        }
        /// <summary>
        /// Register of the property 'DeviceAnalogInputTypeValue'.
        /// </summary>
        public static readonly DependencyProperty DeviceAnalogInputTypeValueProperty = DependencyProperty.Register("DeviceAnalogInputTypeValue", typeof(object), thisType, new PropertyMetadata(OnDeviceAnalogInputTypeValueChanged));
        /// <summary>
        /// Gets called after the 'DeviceAnalogInputTypeValue' property has been changed.
        /// </summary>
        private static void OnDeviceAnalogInputTypeValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsEnabledDisplayName
        {
            // The property is registered without a default value, so it reads false until set. The
            // same applies to the other IsEnabled properties.
            get { return (bool)GetValue(IsEnabledDisplayNameProperty); }
            set { SetValue(IsEnabledDisplayNameProperty, value); }
        }
        /// <summary>
        /// Register of the property 'IsEnabledDisplayName'.
        /// </summary>
        public static readonly DependencyProperty IsEnabledDisplayNameProperty = DependencyProperty.Register("IsEnabledDisplayName", typeof(bool), thisType, new PropertyMetadata(OnIsEnabledDisplayNameChanged));
        /// <summary>
        /// Gets called after the 'IsEnabledDisplayName' property has been changed.
        /// </summary>
        private static void OnIsEnabledDisplayNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public bool IsEnabledDeviceType
        {
            get { return (bool)GetValue(IsEnabledDeviceTypeProperty); }
            set { SetValue(IsEnabledDeviceTypeProperty, value); }
        }
        /// <summary>
        /// Register of the property 'IsEnabledDeviceType'.
        /// </summary>
        public static readonly DependencyProperty IsEnabledDeviceTypeProperty = DependencyProperty.Register("IsEnabledDeviceType", typeof(bool), thisType, new PropertyMetadata(OnIsEnabledDeviceTypeChanged));
        /// <summary>
        /// Gets called after the 'IsEnabledDeviceType' property has been changed.
        /// </summary>
        private static void OnIsEnabledDeviceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
        public bool IsEnabledDeviceRemarks
        {
            get { return (bool)GetValue(IsEnabledDeviceRemarksProperty); }
            set { SetValue(IsEnabledDeviceRemarksProperty, value); }
        }
        /// <summary>
        /// Register of the property 'IsEnabledDeviceRemarks'.
        /// </summary>
        public static readonly DependencyProperty IsEnabledDeviceRemarksProperty = DependencyProperty.Register("IsEnabledDeviceRemarks", typeof(bool), thisType, new PropertyMetadata(OnIsEnabledDeviceRemarksChanged));
        /// <summary>
        /// Gets called after the 'IsEnabledDeviceRemarks' property has been changed.
        /// </summary>
        private static void OnIsEnabledDeviceRemarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// TextName, TextType and TextRemarks are plain string properties that are stored without
        /// any processing in this class.
        /// </summary>
        public string TextName
        {
            get { return (string)GetValue(TextNameProperty); }
            set { SetValue(TextNameProperty, value); }
        }
        /// <summary>
        /// Register of the property 'TextName'.
        /// </summary>
        public static readonly DependencyProperty TextNameProperty = DependencyProperty.Register("TextName", typeof(string), thisType,new PropertyMetadata(OnTextNameChanged));
        /// <summary>
        /// Gets called after the 'TextName' property has been changed.
        /// </summary>
        private static void OnTextNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public string TextType
        {
            get { return (string)GetValue(TextTypeProperty); }
            set { SetValue(TextTypeProperty, value); }
        }
        /// <summary>
        /// Register of the property 'TextType'.
        /// </summary>
        public static readonly DependencyProperty TextTypeProperty = DependencyProperty.Register("TextType", typeof(string), thisType, new PropertyMetadata(OnTextTypeChanged));
        /// <summary>
        /// Gets called after the 'TextType' property has been changed.
        /// </summary>
        private static void OnTextTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public string TextRemarks
        {
            get { return (string)GetValue(TextRemarksProperty); }
            set { SetValue(TextRemarksProperty, value); }
        }
        /// <summary>
        /// Register of the property 'TextRemarks'.
        /// </summary>
        public static readonly DependencyProperty TextRemarksProperty = DependencyProperty.Register("TextRemarks", typeof(string), thisType, new PropertyMetadata(OnTextRemarksChanged));
        /// <summary>
        /// Gets called after the 'TextRemarks' property has been changed.
        /// </summary>
        private static void OnTextRemarksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion
        #region Events:

        public event EventHandler ValueChanged;

        public event EventHandler DisplayNameChanged;

        public event EventHandler RemarkChanged;

        #endregion

        #region Constructors & Destructor:

        public InfoFieldAnalogInput()
        {
            InitializeComponent();

            // The enum array is boxed into a List<object> because the property is typed
            // List<object>. It is filled per instance after InitializeComponent, so bindings
            // created by the XAML see the change through the dependency property.
            DeviceAnalogInputTypes = GetDeviceAnalogInputTypes().Cast<object>().ToList();
        }
        #endregion
        
        #region Getter and Setter:

        /// <summary>
        /// Returns every DeviceAnalogInputType value once, with None first. A new array is built on
        /// each call.
        /// </summary>
        private static DeviceAnalogInputType[] GetDeviceAnalogInputTypes()
        {
            // The catalogue's types; "None" is the type of an unused input.
            List<DeviceAnalogInputType> types = PlvcBase.DeviceAnalogInputTypes?.Get() ?? new List<DeviceAnalogInputType>();
            DeviceAnalogInputType[] none = types.Where(t => t.Name == "None").Take(1).ToArray();
            DeviceAnalogInputType[] all = types.ToArray();
            DeviceAnalogInputType[] sorted = new DeviceAnalogInputType[0];

            // None is put in front of the full enum list and Distinct then drops its second
            // occurrence from the enum values. Distinct keeps the first occurrence and preserves
            // order, so None always leads the list and the other values follow in the order
            // Enum.GetValues returns them.
            sorted = none.Concat(all).Distinct().ToArray();

            return sorted;
        }

        /// <summary>
        /// Processing
        /// </summary>
        private void ProcessDeviceAnalogInputTypeChanged(object value)
        {
            // The type's value is what the device takes; the screen writes it.
            DeviceAnalogInputTypeValue = (value as DeviceAnalogInputType)?.Value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Event Handling:

        /// <summary>
        /// Copies the display name from the sender. A sender that does not implement
        /// IHasDisplayName is ignored. Setting DisplayName here raises none of this control's
        /// events.
        /// </summary>
        private void OnDisplayNameChanged(object sender, EventArgs e)
        {
            IHasDisplayName display = sender as IHasDisplayName;
            if (display != null)
            {
                DisplayName = display.DisplayName;
            }
        }
        /// <summary>
        /// Copies the remarks from the sender. A sender that does not implement IHasDeviceRemarks
        /// is ignored, and no RemarkChanged is raised from here.
        /// </summary>
        private void OnRemarkChanged(object sender, EventArgs e)
        {
            IHasDeviceRemarks remark = sender as IHasDeviceRemarks;
            if (remark != null)
            {
                DeviceRemarks = remark.DeviceRemarks;
            }
        }

        #endregion

        #region Event Handler from XAML (Event Handling direkt aus XAML)
        /// <summary>
        /// Gets called after the 'DropDownClosed' event of the 'ComboBox' control has occured.
        /// </summary>
        private void ComboBox_DeviceAnalogInputType_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cmbbx = (sender as ComboBox);
            if (cmbbx != null)
            {
                // With no selection, neither the property nor the event is touched.
                if (cmbbx.SelectedItem != null)
                {
                    // OfType skips any list entry that is not a DeviceAnalogInputType. Equals
                    // compares the boxed enum with the selected item, so only an item of the same
                    // enum type and value matches.
                    IEnumerable<DeviceAnalogInputType> found = DeviceAnalogInputTypes.OfType<DeviceAnalogInputType>().Where(p => p.Equals(cmbbx.SelectedItem));

                    // When nothing matches, DeviceAnalogInputType keeps its previous value, but
                    // the event below is still raised.
                    if (found.Any() == true)
                    {
                        DeviceAnalogInputType = found.First();
                    }

                    // This fires on every close of the drop-down that has a selection, even when
                    // the selection is unchanged. Listeners must tolerate repeated notifications.
                    DisplayNameChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private void EventHandler_DisplayName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This is raised on every text change, once per keystroke. Listeners read DisplayName
            // themselves, since no data is passed.
            DisplayNameChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
