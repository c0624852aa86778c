/*
 * Base class for the WPF screens of one PLVC controller. While open, it listens to a PlvcManager
 * and takes over the manager's DeviceData once the device is identified. It also keeps a watch
 * view model whose Device model matches the device type, access level and language. Each change of
 * a datum goes to the watch, to a per-type virtual hook and, for the four device parts, to
 * ProcessDeviceTypeChange, which also runs on every effective timer tick and after a change of
 * access right. Models are cached in a static dictionary per controller, device parts, access
 * level and language, so a screen is rebuilt and its periodic read restarted only when that key
 * changes. Editors are chosen by the catalogue's converter and write entered values back through
 * the manager, and Get turns a layout tree into a grid of groups, elements and command buttons.
 */
using LANRITRO.Base;
using LANRITRO.Base.ExtensionMethods;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.Extensions;
using LANRITRO.IO;
using LANRITRO.UI.Devices.Plvc.WatchControl;
using LANRITRO.UI.Interfaces;
using LANRITRO.UI.Devices.Plvc.WatchControl.Model;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel;
using LANRITRO.UI.Devices.Plvc.WatchControl.ViewModel.WatchElement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Device = LANRITRO.UI.Devices.Plvc.WatchControl.Model.Device;

namespace LANRITRO.UI.Plvc.PinAssignments
{
    /// <summary>
    /// Besides the simple base interface, it raises DeviceIdentified once a manager's device is
    /// taken over, PropertyChanged for the connection properties, and SelectEvent or UnSelectEvent
    /// when the user checks or unchecks a parameter in the watch.
    /// </summary>
    public class PlvcUserInterfaceBase : BaseUserInterfaceSimple, IDeviceIdentifiedEventPublisher, INotifyPropertyChanged, ISelectEventEventPublisher, IUnSelectEventEventPublisher
    {
        #region Static Fields

        /// <summary>
        /// Declared before DeviceDataProperty on purpose: static field initializers run in the
        /// order of the text, so the registration below needs this field to be set already.
        /// </summary>
        private static readonly Type thisType = typeof(PlvcUserInterfaceBase);

        /// <summary>
        /// Values of UiLayoutElement.DisplayType that Get switches on: 0 builds a collapsible
        /// group, 1 a parameter element with its editor, 2 a command row with a Go button. Any
        /// other value leaves the grid Get returns empty.
        /// </summary>
        private static readonly int UiTypeGroup = 0;
        private static readonly int UiTypeElement = 1;
        private static readonly int UiTypeCommand = 2;

        /// <summary>
        /// Registers a dependency property named DeviceData with this class as its owner type.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty = DependencyProperty.Register("DeviceData", typeof(DeviceData), thisType);

        #endregion

        #region Constructor

        public PlvcUserInterfaceBase()
        {
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber that leaves
        /// between the check and the call cannot turn the call into a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eventPropertyChanged = PropertyChanged;
            if (eventPropertyChanged != null)
            {
                eventPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Manager of the controller. Open subscribes to its events, and Open does nothing more
        /// when it is null. Parameters, connection, descriptions, configuration and periodic reads
        /// all go through it, keyed by IdPlvc.
        /// </summary>
        private PlvcManager _plvcManager;
        public PlvcManager PlvcManager
        {
            get { return _plvcManager; }
            set { _plvcManager = value; }
        }

        /// <summary>
        /// The manager and the controller's id under the names the request that opens a PLVC
        /// screen gives them (PARAMETER Manager, DeviceId).
        /// </summary>
        public PlvcManager Manager
        {
            get { return PlvcManager; }
            set { PlvcManager = value; }
        }

        public string DeviceId
        {
            // Reads and writes IdPlvc, so a screen opened with a DeviceId already holds the id
            // that the manager calls use before the device is identified.
            get { return IdPlvc; }
            set { IdPlvc = value; }
        }

        /// <summary>
        /// A request for the screen of the same controller (and parameter group) finds this one
        /// open.
        /// </summary>
        public override Dictionary<string, object> GetParameterForComparison()
        {
            return new Dictionary<string, object> { { nameof(DeviceId), DeviceId }, { nameof(Manager), Manager }, { nameof(ParamGroup), ParamGroup }, { nameof(Data), Data } };
        }

        /// <summary>
        /// The device's data in the project, which keep the state of the watch elements (see
        /// WatchElementData); the item that opens the screen hands them.
        /// </summary>
        public Data Data { get; set; }

        /// <summary>
        /// Controller id. It is the key of every manager call, of the view model in the pool and of
        /// the cached models. It is set through DeviceId or when the device is identified, and
        /// setting it raises no PropertyChanged.
        /// </summary>
        private string _idPlvc;
        public string IdPlvc
        {
            get { return _idPlvc; }
            protected set
            {
                if (_idPlvc != value)
                {
                    _idPlvc = value;
                }
            }
        }

        /// <summary>
        /// Handle and index as the manager's data report them. They are copied once per
        /// identification and raise no change notification.
        /// </summary>
        private byte? _deviceHandle;
        public byte? DeviceHandle
        {
            get { return _deviceHandle; }
            protected set
            {
                if (_deviceHandle != value)
                {
                    _deviceHandle = value;
                }
            }
        }

        private byte? _deviceIndex;
        public byte? DeviceIndex
        {
            get { return _deviceIndex; }
            protected set
            {
                if (_deviceIndex != value)
                {
                    _deviceIndex = value;
                }
            }
        }

        /// <summary>
        /// Data rate copied from DeviceData on identification. It is also part of the text of
        /// PortNameMetadata.
        /// </summary>
        private int? _baudRate;
        public int? BaudRate
        {
            get { return _baudRate; }
            protected set
            {
                if (_baudRate != value)
                {
                    _baudRate = value;
                    OnPropertyChanged(GetPropertyName(() => BaudRate));
                }
            }
        }

        /// <summary>
        /// Connection details copied from DeviceData when the device is identified. Each of them
        /// raises PropertyChanged only on an actual change, so bindings in the view update once per
        /// new value.
        /// </summary>
        private string _ipadress;
        public string IpAddress
        {
            get { return _ipadress; }
            protected set
            {
                if (_ipadress != value)
                {
                    _ipadress = value;
                    OnPropertyChanged(GetPropertyName(() => IpAddress));
                }
            }
        }

        private string _connectionType;
        public string ConnectionType
        {
            get { return _connectionType; }
            protected set
            {
                if (_connectionType != value)
                {
                    _connectionType = value;
                    OnPropertyChanged(GetPropertyName(() => ConnectionType));
                }
            }
        }

        /// <summary>
        /// Display name built by BuildDeviceType on every ProcessDeviceTypeChange. It raises no
        /// change notification.
        /// </summary>
        private string _deviceType;
        public string DeviceType
        {
            get { return _deviceType; }
            private set
            {
                _deviceType = value;
            }
        }

        private string _identifier;
        public string Identifier
        {
            get { return _identifier; }
            protected set
            {
                if (_identifier != value)
                {
                    _identifier = value;
                    OnPropertyChanged(GetPropertyName(() => Identifier));
                }
            }
        }

        private string _portname;
        public string PortName
        {
            get { return _portname; }
            protected set
            {
                if (_portname != value)
                {
                    _portname = value;
                    OnPropertyChanged(GetPropertyName(() => PortName));
                    // PortNameMetadata is computed from PortName, so its change is raised together
                    // with PortName's. For example, "COM3" with BaudRate 115200 shows "COM3
                    // (115200 Bd)", "COM3" without a rate shows just "COM3", and no port gives
                    // null.
                    OnPropertyChanged(GetPropertyName(() => PortNameMetadata));
                }
            }
        }

        /// <summary>
        /// The port with its data rate, as the screen shows it.
        /// </summary>
        public string PortNameMetadata => PortName == null ? null : BaudRate == null ? PortName : $"{PortName} ({BaudRate} Bd)";

        /// <summary>
        /// Project id copied from DeviceData on identification.
        /// </summary>
        private string _projectId;
        public string ProjectId
        {
            get { return _projectId; }
            private set
            {
                _projectId = value;
            }
        }

        /// <summary>
        /// The hook runs only on an actual change, which includes a change from or to null, and it
        /// receives the new value.
        /// </summary>
        private Nullable<bool> _isEnabledPlcProgrammExcution;
        public Nullable<bool> IsEnabledPlcProgrammExcution
        {
            get { return _isEnabledPlcProgrammExcution; }
            protected set
            {
                if (_isEnabledPlcProgrammExcution != value)
                {
                    _isEnabledPlcProgrammExcution = value;
                    ProcessIsEnabledPlcProgrammExcutionChanged(_isEnabledPlcProgrammExcution);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses that react to the PLC program execution flag; the base does nothing.
        /// </summary>
        protected virtual void ProcessIsEnabledPlcProgrammExcutionChanged(Nullable<bool> isEnabledPlcProgrammExcution)
        {
        }

        private string _displayname;
        public string DisplayName
        {
            get { return _displayname; }
            set
            {
                if (_displayname != value)
                {
                    _displayname = value;
                    OnPropertyChanged(GetPropertyName(() => DisplayName));
                }
            }
        }

        /// <summary>
        /// Data of the manager's device, taken over in EventHandler_PlvcManager_DeviceIdentified.
        /// That handler also moves the ValueChanged subscription. Assigning this property directly
        /// subscribes to nothing.
        /// </summary>
        protected DeviceData _datadevice;
        public DeviceData DeviceData
        {
            get { return _datadevice; }
            set
            {
                // Raises PropertyChanged only when a different instance or null is assigned.
                if (_datadevice != value)
                {
                    _datadevice = null;
                    if (value != null)
                        _datadevice = value;
                    OnPropertyChanged(GetPropertyName(() => DeviceData));
                }
            }
        }

        // UserInterface property (READ ONLY!)
        private string _basedevice;
        /// <summary>
        /// The four device parts as the device reports them. SetDeviceParts fills them from the
        /// computed values of the data, and they are passed together to ProcessDeviceTypeChange.
        /// Null stands for a part that was not reported and is treated there like an empty string.
        /// </summary>
        public string BaseDevice
        {
            get { return _basedevice; }
            set
            {
                _basedevice = value;
            }
        }
        // UserInterface property (READ ONLY!)
        private string _extension1;
        public string Extension1
        {
            get { return _extension1; }
            set
            {
                _extension1 = value;
            }
        }
        // UserInterface property (READ ONLY!)
        private string _extension2;
        public string Extension2
        {
            get { return _extension2; }
            set
            {
                _extension2 = value;
            }
        }
        // UserInterface property (READ ONLY!)
        private string _extension3;
        public string Extension3
        {
            get { return _extension3; }
            set
            {
                _extension3 = value;
            }
        }


        #region PLVC-IndexInBase Special Parameter

        /// <summary>
        /// Internal PLVC-Index in Base property.
        /// Can be set by user.
        /// Gets the index in base to determine the position in PLVC tree(group level 0).
        /// </summary>
        public uint CanIndexPlvcDataInBase { get; set; }

        #endregion


        #region Watch Window

        /// <summary>
        /// Width of the name column, as the editors report it through WidthDisplayNameColumnChanged
        /// (see EventHandler_DataInput_DisplayNameChanged). GetParameterForUpdateEvent hands it on.
        /// </summary>
        private double _watchWindowColumnWidth;
        public double WatchWindowColumnWidth
        {
            get { return _watchWindowColumnWidth; }
            set
            {
                if (value != _watchWindowColumnWidth)
                {
                    _watchWindowColumnWidth = value;
                }
            }
        }

        /// <summary>
        /// One entry, keyed by the enum name of PlvcParameter.WatchWindowColumnWidth, with the
        /// current width as its value.
        /// </summary>
        protected Dictionary<string, object> GetParameterForUpdateEvent()
        {
            return new Dictionary<string, object>
            {
                {PlvcParameter.WatchWindowColumnWidth.ToString(), WatchWindowColumnWidth },
            };
        }
        #endregion

        #region WatchElement

        private double _gridSplitterWidth;
        public double GridSplitterWidth
        {
            get { return _gridSplitterWidth; }
            set
            {
                if (value != _gridSplitterWidth)
                {
                    _gridSplitterWidth = value;
                }
            }
        }

        #endregion


        /// <summary>
        /// Contains relevant data for a device.
        /// </summary>
        private DeviceViewModel _deviceViewModel;
        public DeviceViewModel DeviceViewModel
        {
            get { return _deviceViewModel; }
            set
            {
                // If the same instance is assigned again, nothing is disposed, rewired or raised.
                if (_deviceViewModel != value)
                {
                    if (_deviceViewModel != null)
                    {
                        // Remove! Otherwise the old device's value (parameter value) may be set (card)
                        _deviceViewModel.Device.Dispose();
                        // The old view model is disposed after its device, so nothing of it stays
                        // attached once the new one is set.
                        _deviceViewModel.Dispose();
                    }
                    _deviceViewModel = value;
                    if (_deviceViewModel != null)
                    {
                        // The newly attached device gets this view as its parent and the watch
                        // control's localizer and culture. The view model is the controller's one
                        // (Pool), shared by its screens: the watch, which shows its tree,
                        // hears what the user does there, also after another screen closed.
                        if (this is LANRITRO.UI.Plvc.WatchControl.WatchControlTable)
                        {
                            _deviceViewModel.OnIsSelectedChanged = ProcessWatchElementIsSelectedChanged;
                            _deviceViewModel.OnIsExpandedChanged = ProcessWatchElementIsExpandedChanged;
                        }
                        // From here on the attached device model reaches this screen as its
                        // parent.
                        _deviceViewModel.Device.Parent = this;
                        _deviceViewModel.Localizer = LocalizerWatchControl;
                        _deviceViewModel.CultureInfo = CultureInfoWatchControl;
                    }
                    OnPropertyChanged(GetPropertyName(() => DeviceViewModel));
                }
            }
        }
        #endregion

        #region IDeviceIdentifiedEventPublisher Member

        public event EventHandler DeviceIdentified;

        /// <summary>
        /// Copies the handler before invoking it, like OnPropertyChanged, and passes this screen as
        /// the sender.
        /// </summary>
        private void OnDeviceIdentified(EventArgs e)
        {
            EventHandler eventDeviceIdentified = DeviceIdentified;

            if (eventDeviceIdentified != null)
            {
                eventDeviceIdentified(this, e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base starts first; the status bar then reports the start through the debug status
        /// channel of OutputStatusBar.
        /// </summary>
        public override void Start()
        {
            base.Start();
            // Ausgabe des Userinterface
            OutputStatusBar(PlvcTexts.UI_USER_INTERFACE_STARTED);
        }

        /// <summary>
        /// Stops the base first, then reports the stop in the status bar.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            // Ausgabe des Userinterface
            OutputStatusBar(PlvcTexts.UI_USER_INTERFACE_STOPPED);
        }

        /// <summary>
        /// The screen hears its manager while it is open; a device identified before the screen
        /// opened is taken at once.
        /// </summary>
        protected override void Open()
        {
            // The base opens first. Without a manager the screen stays passive: it subscribes to
            // nothing and never takes over a device.
            base.Open();
            if (PlvcManager == null)
                return;
            PlvcManager.DeviceIdentified += EventHandler_PlvcManager_DeviceIdentified;
            PlvcManager.DeviceDataChanged += EventHandler_PlvcManager_DeviceDataChanged;
            PlvcManager.StatusChanged += EventHandler_PlvcManager_StatusChanged;
            // The identification handler is called directly with the manager as the sender,
            // because the handler ignores any sender that is not a PlvcManager.
            if (PlvcManager.DeviceData.IdPlvc != null)
                EventHandler_PlvcManager_DeviceIdentified(PlvcManager, EventArgs.Empty);
        }

        /// <summary>
        /// Undoes what Open and the identification did: the three manager subscriptions and the
        /// data subscription end, and the periodic read this screen asked for stops. Only then does
        /// the base close.
        /// </summary>
        protected override void Close()
        {
            if (PlvcManager != null)
            {
                PlvcManager.DeviceIdentified -= EventHandler_PlvcManager_DeviceIdentified;
                PlvcManager.DeviceDataChanged -= EventHandler_PlvcManager_DeviceDataChanged;
                PlvcManager.StatusChanged -= EventHandler_PlvcManager_StatusChanged;
            }
            if (DeviceData != null)
                DeviceData.ValueChanged -= EventHandler_DeviceData_ValueChanged;
            // Stops a read only if a model was shown, because paramNamesRead stays empty until
            // ProcessDeviceTypeChange fills it.
            GetDataStop();
            base.Close();
        }

        /// <summary>
        /// Writes the text to the status bar of the main window.
        /// </summary>
        protected void OutputStatusBar(string text)
        {
            PublishStatusMessageDebug(text);
        }

        /// <summary>
        /// The name of the property the expression reads, e.g. GetPropertyName(() => BaudRate)
        /// gives "BaudRate".
        /// </summary>
        protected static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            // Casts the lambda body to a member access, so a body that is not a plain property
            // read, such as () => BaudRate + 1, throws InvalidCastException.
            return ((MemberExpression)expression.Body).Member.Name;
        }

        /// <summary>
        /// The screen is connected while the device of its manager is ready.
        /// </summary>
        protected void SetIsConnected()
        {
            // False while there is no manager or no id; otherwise the manager's answer for this
            // id. It is called on status changes of the manager and on every effective timer tick.
            IsConnected = PlvcManager != null && IdPlvc != null && PlvcManager.IsConnected(IdPlvc);
        }

        /// <summary>
        /// The access right of the user changed: the editors and the watch show what it allows.
        /// </summary>
        protected virtual void ProcessAccessRightChanged(ulong accessright)
        {
            // The screen's level is set every time. The data's level, and with it the model,
            // changes only when the level differs, so a repeated notification, such as the one
            // each GotFocus sends, rebuilds nothing.
            UiAccessLevel = accessright;
            if (DeviceData != null && DeviceData.AccessLevel != accessright)
            {
                DeviceData.AccessLevel = accessright;
                if (IdPlvc != null)
                    ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);
            }
        }

        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
            // Reads the ACCESSLEVEL entry with Convert.ToUInt64. A missing dictionary, a missing
            // key or a null value leaves the access right as it is.
            if (dict != null && dict.TryGetValue(LANRITRO.UI.Constants.ACCESSLEVEL, out object accesslevel) && accesslevel != null)
                ProcessAccessRightChanged(Convert.ToUInt64(accesslevel));
        }

        /// <summary>
        /// The watch shows the parameter names in the culture of the user interface.
        /// </summary>
        protected CultureInfo CultureInfoWatchControl => UiManager?.Culture ?? DeviceData?.CultureInfo ?? CultureInfo.CurrentUICulture;

        /// <summary>
        /// Translates a parameter group's name by the catalogue.
        /// </summary>
        protected Func<string, string> LocalizerWatchControl => name => PlvcBase.DeviceParamGroups?.GetByName(name)?.TryGetDisplayName(CultureInfoWatchControl.Name) ?? name;

        #region Init

        public override bool Init(object o)
        {
            // Returns true for any argument and changes no state.
            return true;
        }

        #endregion

        #region Command-Actions

        #region ApplicationCommand.StartWork

        protected override void ProcessCommandStartWork(EventArgs e)
        {
        }

        #endregion


        #region ApplicationCommand.StopWork

        protected override void ProcessCommandStopWork(EventArgs e)
        {
        }

        #endregion
        #endregion

        #region GotFocus

        protected override void ProcessGotFocus(Dictionary<string, object> dict)
        {
            // Access rights are re-applied every time the view gains focus.
            if (PlvcManager != null)
                ProcessAccessRightChanged((ulong)PlvcManager.AccessRightState.AccessRight);
        }

        #endregion


        #region IsConnectedChanged

        protected override void ProcessIsConnectedChanged(bool isconnected)
        {
            if (isconnected)
            {
                // Connected: the periodic timer starts and keeps the model and IsConnected current
                // on each tick. Disconnected: the timer stops.
                InitTimerStart(15);
            }
            else
            {
                TimerStop();
            }
        }

        #endregion

        #region Initializations

        #region InitDictCommandAction

        protected override void InitDictCommandAction()
        {
            // The four read and write commands share one handler, which takes the command name
            // back out of the event's dictionary and passes it to the virtual
            // ProcessCommand(string).
            DictCommandAction.Add(PlvcCommand.ReadNextDataIec.ToString(), ProcessCommand);
            DictCommandAction.Add(PlvcCommand.ReadNextDataModbus.ToString(), ProcessCommand);
            DictCommandAction.Add(PlvcCommand.WriteNextDataIec.ToString(), ProcessCommand);
            DictCommandAction.Add(PlvcCommand.WriteNextDataModbus.ToString(), ProcessCommand);
        }

        /// <summary>
        /// A command of the menu: handled as the command its dictionary names.
        /// </summary>
        protected void ProcessCommand(EventArgs e)
        {
            // A null at any step (other event args, no dictionary, no Command entry) leaves the
            // command unhandled, without an exception.
            string command = ((e as ObjectEventArgs)?.Object as Dictionary<string, object>)?.TryGetString(LANRITRO.Base.Key.Command);
            if (command != null)
                ProcessCommand(command);
        }

        #endregion

        #endregion


        #region EventHandler - Timer

        protected override void EventHandler_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timing check because the Timer events could be fired even after the Timer has been stopped.
            DateTime now = DateTime.Now;
            TimeSpan elapsed = now - TimerLastCheck;
            // A tick is processed only if more than half the interval passed since the last
            // processed tick. With a 1000 ms interval, a tick 400 ms after the last check is
            // dropped and one 600 ms after it is handled.
            if (elapsed.TotalMilliseconds > ((double)TimerInterval / (double)2))
            {
                // Verarbeiten (once the device is identified)
                if (DeviceData != null)
                    ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);
                // IsConnected Flag
                SetIsConnected();

                // Sichern (zum einen aktuelle Verbindungsstatus (IsConnected), aber auch dider Zeitpunkt der Prüfung!
                TimerLastCheck = now;

                // Weitere Verarbeitung
                base.EventHandler_Timer_Elapsed(sender, e);
            }
        }

        #endregion

        #region EventHandler – DeviceData.ValueChanged
        /// <summary>
        /// The parameters the screens treat by name, by their name in the catalogue.
        /// </summary>
        private static readonly Dictionary<string, PlvcParameter> plvcParametersByName = Enum.GetValues<PlvcParameter>().ToDictionary(p => p.GetDescription());

        /// <summary>
        /// The sender is the datum that changed, and any other sender is ignored. The datum's new
        /// value goes to the watch, then to the hook registered for its catalogue type, or for its
        /// name when it has no type. When the datum is one of the four device parts, the model is
        /// rebuilt. The lookup table plvcParametersByName is built once per type from the enum
        /// descriptions, and its ToDictionary throws if two PlvcParameter values share a
        /// description.
        /// </summary>
        protected virtual void EventHandler_DeviceData_ValueChanged(object sender, EventArgs e)
        {
            // The data hand on the datum that changed.
            DeviceDatum data = sender as DeviceDatum;
            if (data != null)
            {
                Debug.Log(630, "EventHandler_DeviceData_ValueChanged(" + data.ParamName + "," + data.ParamValue + ")");
                // The watch shows the new value.
                DeviceViewModel?.SetParameterValueComputed(data.ParamName, data.Value, data.ValueComputed, data.DateTime);
                // Each parameter the screens show by kind has its handler.
                if (GetProcessParams().TryGetValue(data.ParamType ?? data.ParamName ?? "", out Action processParam))
                    processParam();
                // Process Parameters
                switch (plvcParametersByName.TryGetValue(data.ParamName ?? "", out PlvcParameter plvcParameter) ? plvcParameter : PlvcParameter.WatchWindowColumnWidth)
                {
                    // Device Type Change
                    case PlvcParameter.BaseDevice:
                    // All four parts are read again, not just the one that changed, so
                    // ProcessDeviceTypeChange always receives a consistent set.
                    case PlvcParameter.Extension1:
                    case PlvcParameter.Extension2:
                    case PlvcParameter.Extension3:
                        {
                            SetDeviceParts();
                            ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);
                            break;
                        }
                    // A name not found in plvcParametersByName maps to WatchWindowColumnWidth,
                    // which has no case here, so such data end in this branch.
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Device Type Change

        /// <summary>
        /// Precondition: DeviceData is set, since its access level, language and device names are
        /// read below. Null parts become empty strings so that they enter the cache key and the
        /// display name the same way an empty part would.
        /// </summary>
        protected virtual void ProcessDeviceTypeChange(string basedevice, string extension1, string extension2, string extension3)
        {
            if (basedevice == null)
                basedevice = String.Empty;
            if (extension1 == null)
                extension1 = String.Empty;
            if (extension2 == null)
                extension2 = String.Empty;
            if (extension3 == null)
                extension3 = String.Empty;

            // The identifier mirrors the id and selects the view model the pool holds for this
            // controller, which the controller's screens share.
            Identifier = IdPlvc;

            // Set DeviceViewModel accordingly
            var deviceViewModel = Pool<DeviceViewModel>.Get(Identifier);
            // Update device model in case the device model changed due to opening a PLVC of a different type
            var deviceModel = GetDevice(basedevice, extension1, extension2, extension3, DeviceData.AccessLevel, DeviceData.LocalCode);
            // The model comes from the cache, so an unchanged key hands back the very instance
            // shown before.
            deviceViewModel.Device = deviceModel;

            // Assigning a view model other than the current one disposes the old one and wires up
            // the new one in the DeviceViewModel setter.
            DeviceViewModel = deviceViewModel;
            DeviceType = BuildDeviceType(basedevice, extension1, extension2, extension3);

            // A new model (another device type, access level or language) is shown anew.
            if (deviceModel != shownDevice)
            {
                // Compared by reference. Only a model not shown before reaches this branch, so a
                // cache hit with the same key skips both the new read and the redraw.
                shownDevice = deviceModel;
                // Parameters of the device's names that belong to the screen's group (all groups
                // while ParamGroup is null) and that the access level shows. Their names become
                // the list of the periodic read.
                List<DeviceParameter> parameters = GetDeviceParameters(DeviceData.DeviceNames)
                    .Where(p => (ParamGroup == null || p.ParamGroup == ParamGroup) && p.IsVisible(DeviceData.AccessLevel)).ToList();
                paramNamesRead = parameters.Select(p => p.ParamName).ToList();
                // Asks the device to send the new list periodically; an empty list asks for
                // nothing.
                GetDataStart();
                // The values read before are shown at once (a read that brings a value again
                // tells nobody).
                foreach (DeviceDatum datum in DeviceData.ToList().Where(d => d.Value != null))
                    EventHandler_DeviceData_ValueChanged(datum, EventArgs.Empty);
                // Queued on the dispatcher, so subclasses build their view on its thread after
                // this method has returned.
                Dispatcher.BeginInvoke(new Action(() => ProcessDeviceModelChanged(parameters)));
            }
        }

        /// <summary>
        /// The model this screen drew last, compared by reference with the model the cache returns.
        /// </summary>
        private Device shownDevice;

        /// <summary>
        /// The parameter group the screen shows (all while null); the screen that opens it may
        /// set it.
        /// </summary>
        public string ParamGroup { get; set; }

        /// <summary>
        /// On the thread of the view: the device's model changed; the parameters are those of the
        /// screen's group that the access level shows.
        /// </summary>
        protected virtual void ProcessDeviceModelChanged(List<DeviceParameter> parameters)
        {
        }

        /// <summary>
        /// The device's name as shown, e.g. "Plvc 4 - PWM1".
        /// </summary>
        private static string BuildDeviceType(string basedevice, string extension1, string extension2, string extension3)
        {
            // Written with its full name because Device in this class means the watch model,
            // through the using alias at the top.
            return global::LANRITRO.Devices.Plvc.Parameters.Device.GetDisplayName(basedevice, extension1, extension2, extension3);
        }

        /// <summary>
        /// The base device and extensions as the device reported them.
        /// </summary>
        protected void SetDeviceParts()
        {
            // Each part is the computed value of the datum named by the enum's description, as
            // text. A missing datum or value gives null, which ProcessDeviceTypeChange treats as
            // an empty string.
            BaseDevice = DeviceData?.Get(PlvcParameter.BaseDevice.GetDescription())?.ValueComputed?.ToString();
            Extension1 = DeviceData?.Get(PlvcParameter.Extension1.GetDescription())?.ValueComputed?.ToString();
            Extension2 = DeviceData?.Get(PlvcParameter.Extension2.GetDescription())?.ValueComputed?.ToString();
            Extension3 = DeviceData?.Get(PlvcParameter.Extension3.GetDescription())?.ValueComputed?.ToString();
        }

        #endregion

        #region Getting DeviceDescriptions

        protected DeviceDescriptions GetDeviceDescriptions()
        {
            // Descriptions of the controller's devices, from which GetDevice takes the display
            // names of the pin assignments.
            var deviceDescriptions = PlvcManager.GetDeviceDescriptions(IdPlvc);
            return deviceDescriptions;
        }

        #endregion

        #region DataInput
        /// <summary>
        /// The editor of each kind of parameter, by the converter the catalogue gives it.
        /// </summary>
        private static readonly Dictionary<string, Func<DataInputBase>> dataInputsByConverter = new Dictionary<string, Func<DataInputBase>>
        {
            { nameof(LANRITRO.Devices.Plvc.Converters.BitMaskConverter), () => new DataInputBool() },
            { nameof(LANRITRO.Devices.Plvc.Converters.BitMaskConverterInverted), () => new DataInputBool() },
            { nameof(LANRITRO.Devices.Plvc.Converters.DitherAmplConverter), () => new DataInputDitherAmplitude() },
            { nameof(LANRITRO.Devices.Plvc.Converters.DitherFreqConverter), () => new DataInputDitherFreq() },
            { nameof(LANRITRO.Devices.Plvc.Converters.PwmDitherFreqConverter), () => new DataInputPwmDitherFreq() },
            { nameof(LANRITRO.Devices.Plvc.Converters.PwmRatio1Converter), () => new DataInputPwmRatio1() },
            { nameof(LANRITRO.Devices.Plvc.Converters.PwmRatio2Converter), () => new DataInputPwmRatio2() },
            { nameof(LANRITRO.Devices.Plvc.Converters.NodeIdConverter), () => new DataInputNodeId() },
            { nameof(LANRITRO.Devices.Plvc.Converters.ValueTextConverter), () => new DataInputValueTextDropDown() },
            { nameof(LANRITRO.Devices.Plvc.Converters.AnalogInputTypesConverter), () => new DataInputValueTextDropDown() },
        };

        /// <summary>
        /// Chooses the editor of the parameter: an error flag shows as such, the others by their
        /// converter; any other parameter gets the plain editor.
        /// </summary>
        private static DataInputBase CreateDataInput(DeviceParameter deviceparameter)
        {
            // The error flag is checked first, so a bit-mask parameter that is also an error flag
            // still gets DataInputBoolError. A null parameter or an unknown converter gets
            // DataInputHorizontal. Every call creates a new editor.
            if (deviceparameter?.IsErrorFlag == true)
                return new DataInputBoolError();
            if (deviceparameter?.Converter != null && dataInputsByConverter.TryGetValue(deviceparameter.Converter, out Func<DataInputBase> create))
                return create();
            return new DataInputHorizontal();
        }

        protected DataInputBase GetDataInput(List<DeviceParameter> deviceparameters, string paramname, bool isrealtimedate = false, ulong? accesslevel = null)
        {
            // The editor is chosen from the first parameter with this name. Any step of the setup
            // below may fail; the failure is logged, and the editor is still initialized and
            // returned.
            DataInputBase ItemDataInput = CreateDataInput(deviceparameters.FirstOrDefault(p => p.ParamName == paramname));

            try
            {
                // The editor is wired before its list and range are filled, and it reports value
                // and column-width changes back to this screen.
                ItemDataInput.WatchControlTable = this;
                ItemDataInput.DeviceParameters = deviceparameters;
                ItemDataInput.IsRealtimeData = isrealtimedate;
                ItemDataInput.ParamName = paramname;
                ItemDataInput.AccessLevel = accesslevel;
                ItemDataInput.LocalCode = DeviceData.LocalCode;
                ItemDataInput.ValueChanged += EventHandler_DataInput_ValueChanged;
                ItemDataInput.WidthDisplayNameColumnChanged += EventHandler_DataInput_DisplayNameChanged;

                // All catalogue entries with this name, one per device variant. If there is none,
                // param[0] throws, and the catch below takes the exception.
                List<DeviceParameter> param = deviceparameters.Where(p => p.ParamName == paramname).ToList();
                // Title case by the data's culture, e.g. "analog input type" becomes "Analog Input
                // Type".
                ItemDataInput.DisplayName = DeviceData.CultureInfo.TextInfo.ToTitleCase(param[0].FriendlyName);

                // just ask for pin assignments if there are pin assingments
                if (paramname == PlvcParameter.AnaTyp.ToString() && DeviceData.GetDistinctPinAssignments(DeviceData.DeviceNames).Length > 1)
                {
                    // Several distinct pin assignments: the choices come from the data's
                    // per-device details instead of the value lists of the catalogue.
                    ItemDataInput.ListData = DeviceData.GetParameterDetailsForDevices(ItemDataInput.ParamName);
                }
                else
                {
                    ItemDataInput.ListData = new List<KeyValuePair<int, string>>();
                    // Each variant contributes either a numeric range, when it has no value list,
                    // or entries for the drop-down list.
                    for (int i = 0; i < param.Count; i++)
                    {
                        if (param[i].ParamValueList == null)
                        {
                            // The minimum becomes the smallest minimum of the variants, and the
                            // maximum the smallest maximum. Variants with ranges 0..100 and 10..50
                            // give 0..50.
                            if (ItemDataInput.ParamMinValue == null || ItemDataInput.ParamMinValue > param[i].ParamMinValue)
                            {
                                ItemDataInput.ParamMinValue = param[i].ParamMinValue;
                            }
                            if (ItemDataInput.ParamMaxValue == null || ItemDataInput.ParamMaxValue > param[i].ParamMaxValue)
                            {
                                ItemDataInput.ParamMaxValue = param[i].ParamMaxValue;
                            }
                        }
                        else
                        {
                            foreach (string s in param[i].ParamValueList)
                            {
                                // Each entry has the form "key=text". A decimal key such as
                                // "3=Off" gives (3, "Off"). Otherwise, the part of the key before
                                // its first "x" is read as hexadecimal, so "x1F=On" gives (31,
                                // "On"). A key that parses neither way adds nothing.
                                string[] pa = s.Split('=');
                                int val;
                                if (int.TryParse(pa[0], out val))
                                {
                                    ItemDataInput.ListData.Add(new KeyValuePair<int, string>(val, pa[1]));
                                }
                                else if (int.TryParse(pa[0].Split(new[] { "x" }, StringSplitOptions.RemoveEmptyEntries)[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val))
                                {
                                    ItemDataInput.ListData.Add(new KeyValuePair<int, string>(val, pa[1]));
                                }
                            }
                        }
                    }
                }

                // The current raw value is the first datum whose type equals the parameter's type,
                // read as a short. If there is none, ValueIndex stays as it was.
                short? value = GetValueByParamType(DeviceData.PlvcData, param[0].ParamType);
                if (value != null)
                {
                    // ValueIndex is the position of the matching entry in ListData, as the editor
                    // and the value change read it.
                    int index = ItemDataInput.ListData.FindIndex(p => p.Key == value);
                    // A value missing from the list leaves ValueIndex unset.
                    if (index >= 0)
                    {
                        ItemDataInput.ValueIndex = index;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. The editor keeps whatever was set before the
                // failure.
                Debug.Log(400, "EXCEPTION - ProcessIsEnabledPlcProgrammExcutionChanged()");
                Debug.Log(400, ex.Message);
            }

            // The editor shows the device's datum of the parameter and reports what is entered.
            ItemDataInput.Init(DeviceData);
            return ItemDataInput;
        }
        protected void EventHandler_DataInput_ValueChanged(object sender, EventArgs e)
        {
            // Only editors raise this event. Entered values go to the manager under the
            // parameter's name and this controller's id.
            DataInputBase data = sender as DataInputBase;
            if (data != null)
            {
                if (data.ParamName == PlvcParameter.AnaTyp.ToString() && data.ValueIndex != null)
                {
                    // Writes the key of the chosen entry. When the list has exactly one entry, its
                    // text is appended: [(2, "4-20mA")] gives "2=4-20mA", while with several
                    // entries index 0 gives "2". The model is re-evaluated afterwards, because a
                    // pin assignment changes the parameters shown.
                    string value = data.ListData[(int)data.ValueIndex].Key.ToString() + (data.ListData.Count == 1 ? "=" + data.ListData[0].Value : "");
                    PlvcManager.SetParameter(IdPlvc, data.ParamName.ToString(), value);

                    // refresh deviceviewmodel
                    ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);
                }

                // Parameters other than AnaTyp are written only while the editor is editing, the
                // entered value differs from the shown one, and the entered value is not null.
                if (data.ParamName == PlvcParameter.AnaTyp.ToString() && data.ValueIndex != null)
                {
                    PlvcManager.SetParameter(IdPlvc, PlvcParameter.AnaTyp.ToString(), data.ListData[(int)data.ValueIndex].Key.ToString());
                }
                else if (data.ParamName != PlvcParameter.AnaTyp.ToString() && data.IsEditing && !data.ValuesAreEqual && data.ValueComputedEnteredByUser != null)
                {
                    // A value the user entered is written as shown; the device converts it back.
                    PlvcManager.SetParameter(IdPlvc, data.ParamName, Convert.ToString(data.ValueComputedEnteredByUser, CultureInfo.InvariantCulture));
                }
            }
        }
        /// <summary>
        /// Editors a subclass hosts; OnTimeout checks them through WatchControlInputsList.
        /// </summary>
        public DataInputs ListDataInput { get; set; }

        /// <summary>
        /// The data the screen shows (the device's), and the editors it hosts, which are checked
        /// together on each time-out.
        /// </summary>
        public object DataObject => DeviceData;

        /// <summary>
        /// Never null: when no list is set, an empty DataInputs is returned, and the loop in
        /// OnTimeout does nothing.
        /// </summary>
        public DataInputs WatchControlInputsList => ListDataInput ?? new DataInputs();

        protected override void OnTimeout()
        {
            base.OnTimeout();
            // Editors are UI elements, so the check runs on the dispatcher. Each editor receives
            // the total count of editors.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DataInputs inputs = WatchControlInputsList;
                foreach (DataInputBase input in inputs)
                    input.Check(inputs.Count);
            }));
        }

        protected short? GetValueByParamType(IEnumerable<DeviceDatum> list, string paramtype)
        {
            // Only the first datum of that type counts. A missing datum, a non-numeric text, or a
            // value outside the short range such as "70000" all give null.
            DeviceDatum item = list.Where(p => p.ParamType == paramtype).FirstOrDefault();
            if (item != null)
            {
                short paramvalue;
                bool convert = short.TryParse(item.ParamValue, out paramvalue);
                if (convert)
                {
                    return paramvalue;
                }
                return null;
            }
            return null;
        }
        #endregion

        #region GetParamNames
        protected List<string> GetParamNames(string basedevice, IEnumerable<DeviceParameter> deviceparameters)
        {
            List<string> list = new List<string>();
            return list;
        }
        #endregion

        #region Get Parameters - from PLVC-TEC
        /// <summary>
        /// Get (1st/main) device parameters from PLVC toolbox for this device
        /// </summary>
        protected DeviceParameters GetDeviceParameters()
        {
            DeviceParameters deviceparameters = PlvcManager.GetDeviceParameter(IdPlvc);
            return deviceparameters;
        }

        /// <summary>
        /// Get Devices from PLVC-TEC
        /// </summary>
        /// <returns>Devices object</returns>
        protected global::LANRITRO.Devices.Plvc.Parameters.Devices GetDevices()
        {
            global::LANRITRO.Devices.Plvc.Parameters.Devices deviceparameters = PlvcManager.DeviceConfiguration.GetDevType(IdPlvc);
            return deviceparameters;
        }

        /// <summary>
        /// Get device parameters per device name from PLVC-TEC
        /// </summary>
        /// <returns>Device parameters of the given devices</returns>
        protected List<DeviceParameter> GetDeviceParameters(string[] devices)
        {
            // Keeps the manager's parameters whose device name is in the array; an empty array
            // gives an empty list.
            return GetDeviceParameters().Where(p => devices.Contains(p.DeviceName)).ToList();
        }

        protected List<string> GetDistinctPinAssignments(string[] deviceNames)
        {

            List<string> list = new List<string>();

            // Without device names the list stays empty and the data are not read.
            if (deviceNames.Length > 0)
            {
                // Distinct raw AnaTyp values of the named devices, e.g. two devices that both
                // report "2" give the single entry "2".
                list = DeviceData.PlvcData.Where(p => p.ParamType == PlvcParameter.AnaTyp.ToString() && deviceNames.Contains(p.DeviceName)).Select(i => i.ParamValue).Distinct().ToList();
            }

            return list;
        }

        #endregion

        #region Status / Get/ DeviceInfo / ReInitConnection / UpdateStatusBar

        /// <summary>
        /// Connects the manager's end point anew and starts the device.
        /// </summary>
        protected void ReInitConnection()
        {
            // The order matters: the end point is released, connected anew, and only then is the
            // device started for this screen's Id.
            PlvcManager.DisconnectFromIoEndpoint(IdPlvc);
            PlvcManager.ConnectToIoEndpoint(IdPlvc);
            PlvcManager.Start(IdPlvc, Id);
        }

        private void EventHandler_PlvcManager_StatusChanged(object sender, EventArgs e)
        {
            // Manager status changes update IsConnected at once, without waiting for the next
            // timer tick.
            SetIsConnected();
        }

        /// <summary>
        /// The device's data were built anew (e.g. for another device type).
        /// </summary>
        private void EventHandler_PlvcManager_DeviceDataChanged(object sender, EventArgs e)
        {
            // Ignored until an id is known. After that, the parts are read again and the model is
            // re-evaluated, since rebuilt data may belong to another device type.
            if (IdPlvc == null)
                return;
            SetDeviceParts();
            ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);
        }

        private void EventHandler_PlvcManager_DeviceDatumValueChanged(object sender, EventArgs e)
        {
        }

        private void EventHandler_PlvcManager_DeviceIdentified(object sender, EventArgs e)
        {
            // The local variable hides the property. The data come from the manager that raised
            // the event, and a sender of any other type does nothing.
            PlvcManager PlvcManager = sender as PlvcManager;
            if (PlvcManager != null)
            {
                //Set event parameter (and DeviceData) used by other Classes to access METADATA from Classes derieving from BaseUserInterface
                if (DeviceData != null)
                    DeviceData.ValueChanged -= EventHandler_DeviceData_ValueChanged;
                // Before this, the previous data lose their subscription, so a repeated
                // identification does not deliver each change twice. The new data are subscribed
                // right after they are stored.
                DeviceData = PlvcManager.DeviceData;
                DeviceData.ValueChanged += EventHandler_DeviceData_ValueChanged;
                //Set attributes for this IdPlvc / DeviceHandle
                IdPlvc = DeviceData.IdPlvc;
                DeviceHandle = DeviceData.DeviceHandle;
                DeviceIndex = DeviceData.DeviceIndex;
                BaudRate = DeviceData.BaudRate;
                IpAddress = DeviceData.IpAddress;
                ConnectionType = DeviceData.ConnectionType;
                ProjectId = DeviceData.ProjectId;
                // The parts are set before the rebuild so the model fits this device's type.
                // DeviceIdentified is raised last, when every property already describes the new
                // device.
                SetDeviceParts();
                ProcessDeviceTypeChange(BaseDevice, Extension1, Extension2, Extension3);

                OnDeviceIdentified(new EventArgs());
            }
        }
        #endregion

        #region GetData


        private void EventHandler_PlvcManager_Get(object sender, EventArgs e)
        {
        }

        #endregion

        #region GetDataStart
        /// <summary>
        /// The device sends the values of the screen's parameters periodically.
        /// </summary>
        private void GetDataStart()
        {
            // Needs a manager, an id and at least one name. The read is registered under this
            // screen's Id, so GetDataStop stops only this screen's read.
            if (PlvcManager != null && IdPlvc != null && paramNamesRead.Count > 0)
                PlvcManager.ReadPeriodicStart(IdPlvc, paramNamesRead, null, Id);
        }
        #endregion

        #region GetDataStop
        private void GetDataStop()
        {
            // Same conditions as the start: with an empty list no read was started, so none is
            // stopped.
            if (PlvcManager != null && IdPlvc != null && paramNamesRead.Count > 0)
                PlvcManager.ReadPeriodicStop(IdPlvc, Id);
        }

        /// <summary>
        /// The parameters the screen shows, which the device is asked to send.
        /// </summary>
        private List<string> paramNamesRead = new List<string>();
        #endregion

        #region Configuration - Get/Load configuration settings
        /// <summary>
        /// The configuration of this controller, as the manager keeps it.
        /// </summary>
        private ConfigurationPlvc GetConfiguration()
        {
            // Konfigurationsdatei holen
            ConfigurationPlvc config = PlvcManager.GetConfiguration(IdPlvc);

            return config;
        }
        #endregion

        #endregion

        #region Check Data

        private bool CheckParameters(Dictionary<string, object> dict)
        {
            return true;
        }

        #endregion

        #region EventHandler

        private void EventHandler_DataInput_DisplayNameChanged(object sender, EventArgs e)
        {
            // Other event argument types are ignored. The reported actual width becomes the width
            // of the watch window's name column.
            EventArgs_WidthDisplayNameColumnChanged dataevent = e as EventArgs_WidthDisplayNameColumnChanged;
            if (dataevent != null)
            {
                WatchWindowColumnWidth = dataevent.ActualWidth;
            }
        }
        #endregion

        private string GetErrorMessage(string devicepart, string expected, string actual)
        {
            return null;
        }

        #region Object Creation with Parameter

        protected object GetValueComputedByParamName(IEnumerable<DeviceDatum> list, string paramname)
        {
            // A missing datum or a value that is not a short yields an empty string rather than
            // null. Otherwise, the raw value is converted by the parameter's name with this
            // screen's data.
            short? nValue = GetValueByParamName(list, paramname);
            if (nValue == null)
                return String.Empty;

            // Normally it is better to set the ValueConversion directly in the property setter
            return PlvcValueConversion.ComputedValueByParamName(paramname, nValue.Value, DeviceData);
        }

        protected short? GetValueByParamName(IEnumerable<DeviceDatum> list, string paramname)
        {
            // Same as GetValueByParamType, except the datum is matched by its name: only the first
            // match counts, and a missing or non-short value gives null.
            DeviceDatum item = list.Where(p => p.ParamName == paramname).FirstOrDefault();
            if (item != null)
            {
                short paramvalue;
                bool convert = short.TryParse(item.ParamValue, out paramvalue);
                if (convert)
                {
                    return paramvalue;
                }
                return null;
            }
            return null;
        }

        protected object GetObjectByParamName(IEnumerable<DeviceDatum> list, string paramname)
        {
            DeviceDatum item = list.Where(p => p.ParamName == paramname).FirstOrDefault();
            if (item != null)
            {
                // Type.GetType needs a full type name such as "System.Int16". An unknown name
                // gives null, whose type code is Empty, so it falls to the default branch, which
                // logs and returns null.
                Type datatype = Type.GetType(item.ParamDataType);

                object paramvalue;
                switch (Type.GetTypeCode(datatype))
                {
                    case TypeCode.String:
                        {
                            paramvalue = item.ParamValue;
                            break;
                        }
                    case TypeCode.Byte:
                        {
                            // The Convert calls throw on text that does not fit the type, such as
                            // "300" as Byte, and nothing here catches that.
                            paramvalue = Convert.ToByte(item.ParamValue);
                            break;
                        }
                    case TypeCode.Int16:
                        {
                            paramvalue = Convert.ToInt16(item.ParamValue);
                            break;
                        }
                    case TypeCode.UInt16:
                        {
                            paramvalue = Convert.ToUInt16(item.ParamValue);
                            break;
                        }
                    case TypeCode.Int32:
                        {
                            paramvalue = Convert.ToInt32(item.ParamValue);
                            break;
                        }
                    case TypeCode.Boolean:
                        {
                            paramvalue = Convert.ToBoolean(item.ParamValue);
                            break;
                        }
                    default:
                        {
                            Debug.Log(0, "Not handled Paramter - " + paramname);
                            paramvalue = null;
                            break;
                        }
                }
                return paramvalue;
            }
            return null;
        }
        #endregion

        #region PinAssignments

        private IEnumerable<string> GetPinAssignments(string deviceName)
        {
            // The query is deferred: the manager's parameters are filtered only when the result is
            // enumerated, by exact device name and by the description of AnaTyp.
            IEnumerable<string> list = PlvcManager.GetAllParameters(IdPlvc)
                .Where(p => p.DeviceName == deviceName && p.ParamName == PlvcParameter.AnaTyp.GetDescription())
                .Select(p => p.ParamValue);
            return list;
        }

        /// <summary>
        /// The handler of each kind of parameter (its type in the catalogue).
        /// </summary>
        private Dictionary<string, Action> GetProcessParams()
        {
            // Built on first use and kept for the life of the screen. The keys are catalogue
            // types; EventHandler_DeviceData_ValueChanged looks up the name instead when a datum
            // has no type.
            return processParams ??= new Dictionary<string, Action>
            {
                { "BaseDevice", ProcessParamBaseDevice },
                { "EEMashManDate_00", ProcessParamEEMashManDate_00 },
                { "EEMashManDate_01", ProcessParamEEMashManDate_01 },
                { "EEMashManDate_02", ProcessParamEEMashManDate_02 },
                { "EEMashRepairs", ProcessParamEeMashRepairs },
                { "EEMashSerialNo_00", ProcessParamEeMashSerialNo },
                { "Extension_01", ProcessParamExtension1 },
                { "Extension_02", ProcessParamExtension2 },
                { "Extension_03", ProcessParamExtension3 },
                { "PLCCreation_00", ProcessParamPlcCreation },
                { "PLCCyclesSec", ProcessParamPLCCyclesSec },
                { "PLCDownload_00", ProcessParamPlcDownload },
                { "PLCVersion_00", ProcessParamPlcVersion },
                { "PlvcDownload", ProcessParamPlvcDownload },
                { "PlvcGenerated", ProcessParamPlvcGenerated },
                { "PlvcProject", ProcessParamPlvcProject },
                { "PlvcResource", ProcessParamPlvcResource },
                { "PlvcIP", ProcessParamPlvcIP },
                { "PlvcTXT", ProcessParamPlvcTXT },
                { "RTCSec70Hi", ProcessParamRtcSec70 },
                { "SerialNo", ProcessParamSerialNo },
                { "SwYear", ProcessParamSw },
                { "AnaTyp", ProcessParamTypeAnaTyp },
                { "UBat", ProcessParamUBat },
                { "UPoti", ProcessParamUPoti },
                { "Temperature", ProcessParamTemperature },
                { "UserParameter", ProcessParamUserParam_099 },
            };
        }

        private Dictionary<string, Action> processParams;

        /// <summary>
        /// Hooks that a subclass overrides to react to a datum of its kind; each base hook does
        /// nothing.
        /// </summary>
        protected virtual void ProcessParamBaseDevice()
        {
        }
        protected virtual void ProcessParamEEMashManDate_00()
        {
        }
        protected virtual void ProcessParamEEMashManDate_01()
        {
        }
        protected virtual void ProcessParamEEMashManDate_02()
        {
        }
        protected virtual void ProcessParamEeMashRepairs()
        {
        }
        protected virtual void ProcessParamEeMashSerialNo()
        {
        }
        protected virtual void ProcessParamExtension1()
        {
        }
        protected virtual void ProcessParamExtension2()
        {
        }
        protected virtual void ProcessParamExtension3()
        {
        }
        protected virtual void ProcessParamPlcCreation()
        {
        }
        protected virtual void ProcessParamPLCCyclesSec()
        {
        }
        protected virtual void ProcessParamPlcDownload()
        {
        }
        protected virtual void ProcessParamPlcVersion()
        {
        }
        protected virtual void ProcessParamPlvcDownload()
        {
        }
        protected virtual void ProcessParamPlvcGenerated()
        {
        }
        protected virtual void ProcessParamPlvcProject()
        {
        }
        protected virtual void ProcessParamPlvcResource()
        {
        }
        protected virtual void ProcessParamPlvcIP()
        {
        }
        protected virtual void ProcessParamPlvcTXT()
        {
        }
        protected virtual void ProcessParamRtcSec70()
        {
        }
        protected virtual void ProcessParamSerialNo()
        {
        }
        protected virtual void ProcessParamSw()
        {
        }
        protected virtual void ProcessParamTypeAnaTyp()
        {
        }
        protected virtual void ProcessParamUBat()
        {
        }
        protected virtual void ProcessParamUPoti()
        {
        }
        protected virtual void ProcessParamTemperature()
        {
        }
        protected virtual void ProcessParamUserParam_099()
        {
        }
        #endregion

        #region Layout XML

        /// <summary>
        /// Builds a grid for one layout element and, recursively, for its children. A group becomes
        /// a toggle header with a tree item that holds its sub-elements, an element becomes a tree
        /// item with its editor beside it, and a command becomes a row of text, image, description
        /// and a Go button. level grows with each step of the recursion, while parentGrid and
        /// datainputs are passed down unchanged.
        /// </summary>
        protected Grid Get(Grid parentGrid, UiLayoutElement element, IList<DataInputBase> datainputs, int level = 0, Data data = null, bool isCustom = false)
        {
            var grid = new Grid();
            switch (element.DisplayType)
            {
                case var type when type == UiTypeGroup:
                    {
                        // A group's grid starts with one auto row and one auto column. A group
                        // with children adds a second row for its content.
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        var headerTextBlock = new TextBlock
                        {
                            Name = Constants.LayoutElement.TEXT_BLOCK_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + element.Id,
                            Text = element.DisplayName,
                            FontFamily = new FontFamily("Segoe UI"),
                            FontSize = Constants.LayoutElement.GROUP_FONT_SIZE,
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(Constants.LayoutElement.GROUP_MARGIN_LEFT, Constants.LayoutElement.GROUP_MARGIN_TOP, 0, Constants.LayoutElement.GROUP_MARGIN_BOTTOM),
                        };

                        // A group without children shows only its bold header text, with no
                        // toggle.
                        if (element.Elements.Count() > 0)
                        {
                            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                            // The toggle carries the header text and shows or hides the content
                            // area. Its name ends in the element id, which its handlers compare.
                            var headerToggleButton = new ToggleButton
                            {
                                Name = Constants.LayoutElement.TOGGLE_BUTTON_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + element.Id,
                                Content = headerTextBlock,
                                BorderThickness = new Thickness(0), // Enables mouse clicks (light separator) left and right of header
                                IsChecked = false,
                                Margin = new Thickness(0, Constants.LayoutElement.Group.TREE_GRID_TOP, 0, Constants.LayoutElement.Group.TREE_GRID_BOTTOM),
                                Background = new SolidColorBrush(Colors.Transparent),
                                VerticalContentAlignment = VerticalAlignment.Center,
                            };

                            headerToggleButton.Checked += new RoutedEventHandler((sender, e) => {
                                if (headerToggleButton.Content is TextBlock tb)
                                {
                                    tb.Margin = new Thickness(Constants.LayoutElement.GROUP_MARGIN_LEFT, Constants.LayoutElement.GROUP_MARGIN_TOP, 0, Constants.LayoutElement.GROUP_MARGIN_BOTTOM);
                                }
                                // The id is taken back out of the toggle's name and compared with
                                // element.Id before the content area is looked up and shown.
                                if (headerToggleButton.Name.Replace(Constants.LayoutElement.TOGGLE_BUTTON_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX, "") is string name && name == element.Id)
                                {
                                    // The group's content area stands in its grid; names given in code are in no name scope.
                                    var control = LogicalTreeHelper.FindLogicalNode(grid, Constants.LayoutElement.CONTENT_CONTROL_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + name);
                                    if (control is ContentControl c)
                                    {
                                        c.Visibility = Visibility.Visible;
                                    }
                                }
                            });

                            headerToggleButton.Unchecked += new RoutedEventHandler((sender, e) => {
                                if (headerToggleButton.Content is TextBlock tb)
                                {
                                    tb.Margin = new Thickness(Constants.LayoutElement.GROUP_MARGIN_LEFT, Constants.LayoutElement.GROUP_MARGIN_TOP, 0, Constants.LayoutElement.GROUP_MARGIN_BOTTOM);
                                }
                                // The mirror of the Checked handler: the same lookup, but the
                                // content area collapses.
                                if (headerToggleButton.Name.Replace(Constants.LayoutElement.TOGGLE_BUTTON_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX, "") is string name && name == element.Id)
                                {
                                    // The group's content area stands in its grid; names given in code are in no name scope.
                                    var control = LogicalTreeHelper.FindLogicalNode(grid, Constants.LayoutElement.CONTENT_CONTROL_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + name);
                                    if (control is ContentControl c)
                                    {
                                        c.Visibility = Visibility.Collapsed;
                                    }
                                }
                            });

                            // AddToGrid takes the column first and then the row, so the toggle
                            // stands in column 0, row 0.
                            AddToGrid(grid, 0, 0, headerToggleButton);

                            // Content area, named after the element so that the toggle handlers
                            // find it; it stays visible until the toggle is unchecked.
                            var content = new ContentControl
                            {
                                Name = Constants.LayoutElement.CONTENT_CONTROL_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + element.Id,
                                Margin = new Thickness(Constants.LayoutElement.Group.ELEMENT_PADDING_LEFT, 0, 0, 0),
                                Visibility = Visibility.Visible,
                            };

                            // The tree item holds the group's sub-elements and starts collapsed.
                            var treeViewItem = new TreeViewItem
                            {
                                Name = $"{Constants.LayoutElement.TREE_VIEW_ITEM_PREFIX}{Constants.LayoutElement.Group.NAME_SUFFIX}{element.Id}",
                                Header = element.DisplayName,
                                Padding = new Thickness(Constants.LayoutElement.Group.TREE_VIEW_ITEM_PADDING_LEFT, Constants.LayoutElement.Group.TREE_VIEW_ITEM_PADDING_TOP, Constants.LayoutElement.Group.TREE_VIEW_ITEM_PADDING_RIGHT, Constants.LayoutElement.Group.TREE_VIEW_ITEM_PADDING_BOTTOM),
                                IsSelected = Constants.LayoutElement.Group.TREE_VIEW_ITEM_IS_SELECTED,
                                IsExpanded = false,
                            };

                            // Expanding or collapsing the tree item moves the toggle, whose
                            // handlers in turn show or hide the content area.
                            treeViewItem.Expanded += new RoutedEventHandler((sender, e) => {
                                headerToggleButton.IsChecked = true;
                            });

                            treeViewItem.Collapsed += new RoutedEventHandler((sender, e) => {
                                headerToggleButton.IsChecked = false;
                            });

                            // The content area is added before the saved state is restored, so the
                            // Checked handler, raised by IsChecked = true, already finds it in the
                            // grid.
                            AddToGrid(grid, 0, 2, content);

                            // The saved state is looked up by id among the project's physical
                            // group elements. When there is no entry, FirstOrDefault gives a
                            // default pair with a null value, which fails the type pattern, so the
                            // group stays collapsed.
                            if (data != null && data.GetPhysicalGroupElements().FirstOrDefault(e => e.Key == element.Id) is KeyValuePair<string, BaseWatchElement> kvp && kvp.Value is IWatchElementIsExpanded iweIsExpanded)
                            {
                                if (iweIsExpanded.IsExpanded)
                                {
                                    treeViewItem.IsExpanded = true;
                                    headerToggleButton.IsChecked = true;
                                }
                            }

                            foreach (UiLayoutElement subelement in element.Elements)
                            {
                                if (subelement.DisplayType == UiTypeGroup)
                                {
                                    // Nested groups stand in the group's tree item beside its
                                    // elements.
                                    Grid subgrid = Get(parentGrid, subelement, datainputs, level + 1, data, isCustom);
                                    treeViewItem.Items.Add(subgrid);
                                    content.Content = treeViewItem;
                                }
                                else if (subelement.DisplayType == UiTypeElement)
                                {
                                    // Each element is built as a grid of its own and wrapped in a
                                    // tree item without padding. content.Content is assigned again
                                    // for each child, always with the same tree item.
                                    Grid subgrid = Get(parentGrid, subelement, datainputs, level + 1, data, isCustom);

                                    var subtreeViewItem = new TreeViewItem
                                    {
                                        Name = Constants.LayoutElement.TREE_VIEW_ITEM_PREFIX + Constants.LayoutElement.Group.NAME_SUFFIX + subelement.Id,
                                        Header = subgrid,
                                        Padding = new Thickness(0, 0, 0, 0),
                                        IsExpanded = false,
                                    };

                                    treeViewItem.Items.Add(subtreeViewItem);
                                    // The group's elements are shown in its tree item, in the
                                    // content area.
                                    content.Content = treeViewItem;
                                }
                            }
                        }
                        else
                        {
                            // Without children, the header text alone fills the grid.
                            grid.Children.Add(headerTextBlock);
                        }
                    }
                    break;

                case var type when type == UiTypeElement:
                    {
                        // An element's grid starts with one auto row and column for its tree item.
                        // The editor and the nested elements add to it.
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        var headerTextBlock = new TextBlock
                        {
                            Name = Constants.LayoutElement.TEXT_BLOCK_PREFIX + Constants.LayoutElement.Element.NAME_START + element.Id,
                            Text = element.DisplayName,
                            FontFamily = new FontFamily("Segoe UI"),
                            FontSize = Constants.LayoutElement.Element.FONT_SIZE,
                            FontWeight = FontWeights.Normal,
                            Margin = new Thickness(Constants.LayoutElement.Element.MARGIN),
                        };

                        var treeViewItem = new TreeViewItem
                        {
                            Name = Constants.LayoutElement.Element.TREE_VIEW_ITEM_PREFIX + element.Id,
                            Header = headerTextBlock,
                            Padding = new Thickness(Constants.LayoutElement.Element.TREE_VIEW_ITEM_PADDING_LEFT, Constants.LayoutElement.Element.TREE_VIEW_ITEM_PADDING_TOP, Constants.LayoutElement.Element.TREE_VIEW_ITEM_PADDING_RIGHT, Constants.LayoutElement.Element.TREE_VIEW_ITEM_PADDING_BOTTOM),
                            IsSelected = Constants.LayoutElement.Element.TREE_VIEW_ITEM_IS_SELECTED,
                            IsExpanded = Constants.LayoutElement.Element.TREE_VIEW_ITEM_IS_EXPANDED,
                        };
                        // The header margin follows the expansion: 0 when collapsed,
                        // THICKNESS_LEFT on the left when expanded. The header is the TextBlock
                        // set above.
                        treeViewItem.Collapsed += new RoutedEventHandler((sender, e) => { (treeViewItem.Header as TextBlock).Margin = new Thickness(0); });
                        treeViewItem.Expanded += new RoutedEventHandler((sender, e) => { (treeViewItem.Header as TextBlock).Margin = new Thickness(Constants.LayoutElement.THICKNESS_LEFT, 0, 0, 0); });
                        //Set in case we restore program and IsExpanded property are restored form settings.
                        if (treeViewItem.IsExpanded == true)
                            (treeViewItem.Header as TextBlock).Margin = new Thickness(Constants.LayoutElement.THICKNESS_LEFT, 0, 0, 0);

                        // The tree item stands in column 0, row 0.
                        AddToGrid(grid, 0, 0, treeViewItem);

                        // The editor of the parameter the element names stands beside it.
                        DataInputBase datainput = datainputs?.FirstOrDefault(d => d.ParamName == element.Id);
                        // Without an editor for this id, the element keeps a single column.
                        if (datainput != null)
                        {
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                            // The editor goes into column 1, row 0, which is a second auto column.
                            AddToGrid(grid, 1, 0, datainput);
                        }

                        // A null child list counts as empty.
                        foreach (UiLayoutElement subelement in element.Elements ?? new List<UiLayoutElement>())
                        {
                            // isCustom is not passed on, so nested elements always get false.
                            // Each nested element takes a row of its own below the header.
                            Grid subgrid = Get(parentGrid, subelement, datainputs, level + 1, data);
                            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            AddToGrid(grid, 0, grid.RowDefinitions.Count - 1, subgrid);
                        }
                    }
                    break;
                case var type when type == UiTypeCommand:
                    {

                        // Column 0 has a width of 140 and shares the size group "Column_0", and
                        // column 2 shares "Column_2", so labels and descriptions line up across
                        // all command rows.
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140), SharedSizeGroup = "Column_0" });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Column_2" });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        // j is the next free column: label, optional image, optional description,
                        // then the button. With an image but no description, for example, the
                        // button lands in column 2.
                        int j = 0;

                        var textBlock = new TextBlock
                        {
                            Text = element.DisplayName,
                            FontFamily = new FontFamily("Segoe UI"),
                            FontSize = 13,
                            FontWeight = FontWeights.Normal,
                            Margin = new Thickness(5, 5, 0, 5),
                        };
                        AddToGrid(grid, 0, j++, textBlock);

                        if (!string.IsNullOrEmpty(element.Image))
                        {
                            // The path is the current directory, the image base folder, and the
                            // element's image with any "file:" prefix removed, combined into an
                            // absolute Uri.
                            var image = new Image { Source = new BitmapImage(new Uri(System.IO.Path.Combine(Environment.CurrentDirectory, Constants.Image.Path.BASE, element.Image.Replace(Uri.UriSchemeFile + ':', "")), UriKind.Absolute)) };
                            AddToGrid(grid, 0, j++, image);
                        }

                        if (!string.IsNullOrEmpty(element.Description))
                        {
                            AddToGrid(grid, 0, j++, new TextBlock
                            {
                                Text = element.Description,
                                FontFamily = new FontFamily("Segoe UI"),
                                FontSize = 13,
                                VerticalAlignment = VerticalAlignment.Center,
                                Margin = new Thickness(5, 5, 0, 5),
                            });
                        }

                        // The button's name is the element id, which the click handler below sends
                        // as the command.
                        var button = new Button
                        {
                            Name = element.Id,
                            Content = "Go",
                            Padding = new Thickness(15.0, 1.0, 15.0, 1.0),
                            Margin = new Thickness(10, 10, 0, 10),
                        };

                        button.Click += new RoutedEventHandler((sender, e) => {
                            // The button's Name, which is element.Id, is passed as the command
                            // string. A name that is not a valid WPF identifier already throws
                            // when the button is created.
                            ProcessCommand((sender as Control).Name);
                        });
                        AddToGrid(grid, 0, j++, button);

                        break;
                    }
            }
            // For an unknown DisplayType the grid is returned empty.
            return grid;
        }

        /// <summary>
        /// Receives command names from the menu commands and from the Go buttons; the base ignores
        /// them.
        /// </summary>
        protected virtual void ProcessCommand(string command)
        {
        }

        /// <summary>
        /// The watch model of the device: its parameter groups, pin assignments and the parameters
        /// the access level shows, named in the language given. The same device type, access level
        /// and language give the model built last.
        /// </summary>
        private Device GetDevice(string basedevice, string extension1, string extension2, string extension3, ulong? accesslevel, string localCode)
        {
            // Nulls join as empty strings. For example, id "P1", base "B", no extensions, access
            // level 3 and "de-DE" give "P1|B||||3|de-DE". The access level and language are part
            // of the key, so each of them yields a model of its own.
            string key = string.Join("|", IdPlvc, basedevice, extension1, extension2, extension3, accesslevel, localCode);
            // The lock covers only the lookup; the model is built outside it and stored under a
            // second lock.
            lock (devices)
            {
                if (devices.TryGetValue(key, out Device known))
                    return known;
            }

            // A null language code falls back to en-US for the friendly names.
            var cultureInfo = new CultureInfo(localCode ?? "en-US");
            // Catalogue devices for each device name, skipping names the catalogue lacks, with
            // their parameters that are visible at the access level.
            List<DeviceParameter> parameters = DeviceData.DeviceNames.Select(n => PlvcBase.Devices?.GetDevice(n)).Where(d => d != null)
                .SelectMany(d => d.GetDeviceParametersVisible(accesslevel)).ToList();
            IList<Tuple<string, string>> parameterNames = GetParameterFriendlyNames(parameters, cultureInfo);
            // Needs the manager, since the descriptions come from it by id.
            IList<Tuple<string, string>> pinAssignmentNames = GetPinAssignmentFriendlyNames(GetDeviceDescriptions().Get(), cultureInfo, DeviceData.DeviceNames);

            // The hierarchy groups parameters by ParamGroup, then by PinAssignment within each
            // group, then lists the parameters. Friendly names are looked up by name and stay null
            // when none is found.
            var device = new Device
            {
                Name = BuildDeviceType(basedevice, extension1, extension2, extension3),
                ParamGroups = parameters.GroupBy(p => p.ParamGroup).Select(g => new ParamGroup
                {
                    Name = g.Key,
                    PinAssignments = g.GroupBy(p => p.PinAssignment).Select(a => new PinAssignment
                    {
                        Name = a.Key,
                        FriendlyName = pinAssignmentNames.FirstOrDefault(t => t.Item1 == a.Key)?.Item2,
                        Parameters = a.Select(p => GetWatchParameter(p, parameterNames.FirstOrDefault(t => t.Item1 == p.ParamName)?.Item2)).ToList(),
                    }).ToList(),
                }).ToList(),
            };
            lock (devices)
                devices[key] = device;
            // The selection elements belong to the previous model, so they are dropped; on a cache
            // hit they are kept.
            watchElements.Clear();
            return device;
        }

        /// <summary>
        /// The watch model of a parameter of the catalogue, as the watch and the scope show it.
        /// </summary>
        public static Parameter GetWatchParameter(DeviceParameter parameter, string friendlyName)
        {
            // When the catalogue gives no UIStandaloneSpeed, the default speed of the periodic
            // request is used.
            return new Parameter
            {
                Name = parameter.ParamName,
                FriendlyName = friendlyName,
                Unit = parameter.Unit,
                TimeOutInMs = parameter.Timeout,
                DataType = GetDataType(parameter),
                UIStandaloneSpeed = parameter.UIStandaloneSpeed ?? LANRITRO.Devices.Plvc.AJ71.RequestPeriodic.PlvcAj71RequestPeriodicBase.SpeedDefault,
            };
        }

        /// <summary>
        /// The models built, one per device, type, access level and language, so the screens of
        /// one controller show the same model.
        /// </summary>
        private static readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();

        /// <summary>
        /// What the value of a parameter is, by its converter: a bit is a bool, a table entry a
        /// text, a scaled value a number with decimals.
        /// </summary>
        private static DataType GetDataType(DeviceParameter parameter)
        {
            // Matched by the converter's class name. A null or any other converter gives Integer.
            switch (parameter.Converter)
            {
                case nameof(LANRITRO.Devices.Plvc.Converters.BitMaskConverter):
                case nameof(LANRITRO.Devices.Plvc.Converters.BitMaskConverterInverted):
                    return DataType.Bool;
                case nameof(LANRITRO.Devices.Plvc.Converters.ValueTextConverter):
                case nameof(LANRITRO.Devices.Plvc.Converters.AnalogInputTypesConverter):
                case nameof(LANRITRO.Devices.Plvc.Converters.DeviceTypeConverter):
                case nameof(LANRITRO.Devices.Plvc.Converters.CanBusErrorConverter):
                    return DataType.String;
                case nameof(LANRITRO.Devices.Plvc.Converters.MultiplyByConverter):
                case nameof(LANRITRO.Devices.Plvc.Converters.MultiplyByConverterUnsigned):
                    return DataType.Float;
                default:
                    return DataType.Integer;
            }
        }

        /// <summary>
        /// The watch elements of the parameters the user selected, one per parameter, so the
        /// scope finds the same element again when it is unselected.
        /// </summary>
        private readonly Dictionary<string, BaseWatchElementGridViewModel> watchElements = new Dictionary<string, BaseWatchElementGridViewModel>();

        /// <summary>
        /// Raised with the watch element as the sender when the user checks a parameter.
        /// </summary>
        public event EventHandler SelectEvent;

        /// <summary>
        /// Raised with the same element that SelectEvent carried, when the user unchecks the
        /// parameter.
        /// </summary>
        public event EventHandler UnSelectEvent;

        /// <summary>
        /// A parameter checked in the watch is offered to the scope, an unchecked one taken back.
        /// </summary>
        private void ProcessWatchElementIsSelectedChanged(string paramName, bool isSelected)
        {
            // Searches every group and pin assignment for the first parameter with this name. An
            // unknown name ends here without an event.
            ParameterViewModel viewModel = DeviceViewModel?.ParamGroupViewModels.SelectMany(g => g.PinAssignmentViewModels)
                .SelectMany(a => a.ParameterViewModels).FirstOrDefault(p => p.Name == paramName);
            if (viewModel == null)
                return;
            if (!watchElements.TryGetValue(paramName, out BaseWatchElementGridViewModel element))
            {
                // Created once per name and reused, so SelectEvent and UnSelectEvent carry the
                // same object until the next new model clears the cache.
                element = new BaseWatchElementGridViewModel { ParameterAndWatchElement = new BaseWatchElement(viewModel) };
                watchElements[paramName] = element;
            }
            if (isSelected)
                SelectEvent?.Invoke(element, EventArgs.Empty);
            else
                UnSelectEvent?.Invoke(element, EventArgs.Empty);
        }

        /// <summary>
        /// The state of the watch is handed on for the project to keep.
        /// </summary>
        private void PublishWatchElementUpdate(string command, string type, string name, object value)
        {
            // The value is stored under the command itself as the key, so for
            // UpdateWatchElementIsExpanded the dictionary holds that command both under Command
            // and as the key of the flag.
            PublishUpdateEvent(this, new ObjectEventArgs(new Dictionary<string, object>
            {
                { LANRITRO.Base.Key.Command, command },
                { Constants.Layout.Data.WatchElement.PARAMETER_PATH_COMPONENT_NAME, name },
                { nameof(Type), type },
                { nameof(IdPlvc), IdPlvc },
                { command, value },
            }));
        }

        private void ProcessWatchElementIsExpandedChanged(string type, string name, bool isExpanded)
        {
            // Expansion of a group or pin assignment is published with its type and name, so the
            // project can restore it.
            PublishWatchElementUpdate(Key.Command.UpdateWatchElementIsExpanded, type, name, isExpanded);
        }

        protected void ProcessWatchElementIsVisibleUnSelectedChanged(bool isVisibleUnSelected)
        {
            // The view model changes first and the state is published afterwards. Type and name
            // are null because the setting applies to the whole watch.
            DeviceViewModel?.SetIsVisibleUnSelected(isVisibleUnSelected);
            PublishWatchElementUpdate(Key.Command.UpdateWatchElementIsVisibleUnSelected, null, null, isVisibleUnSelected);
        }

        private void ProcessWatchElementParameterDisplayNameWidthChanged(int width)
        {
            // Same order as for visibility: the view model first, then the width is published for
            // the whole watch.
            DeviceViewModel?.SetParameterDisplayNameWidth(width);
            PublishWatchElementUpdate(Key.Command.UpdateWatchElementParameterDisplayNameWidth, null, null, width);
        }

        private static void AddToGrid(Grid grid, int positionX, int positionY, UIElement uielement)
        {
            // A grid tagged "TabbedWindowBody" does not take the element as a child. The element
            // replaces the content of the selected tab of the grid's parent TabControl, and the
            // positions are ignored. Any other grid places it at column positionX, row positionY.
            switch (grid.Tag?.ToString())
            {
                case "TabbedWindowBody":
                    ((TabItem)((TabControl)grid.Parent).SelectedItem).Content = uielement;
                    break;

                default:
                    Grid.SetRow(uielement, positionY);
                    Grid.SetColumn(uielement, positionX);
                    grid.Children.Add(uielement);
                    break;
            }
        }

        #endregion

        #region Layout XML Metadata
        /// <summary>
        /// Names of the parameter entries among the saved watch data; entries with an empty name
        /// are skipped.
        /// </summary>
        private static IList<string> GetWatchElementParamNames(IEnumerable<Datum> data)
        {
            // LINQ
            var results = from part in data where part.Type == Constants.Layout.Data.WatchElement.PARAMETER_PATH_COMPONENT_NAME && !String.IsNullOrEmpty(part.Name) select part.Name;

            // Return a list containing the results.
            return results.ToList<String>();
        }
        /// <summary>
        /// Names of the saved groups that carry an expansion state, whether expanded or not.
        /// </summary>
        private static IList<string> GetWatchElementIsExpandedParamGroups(IEnumerable<Datum> data)
        {
            // LINQ
            var results = from part in data where part.Type == Constants.Layout.Data.WatchElement.GROUP_PATH_COMPONENT_NAME && !String.IsNullOrEmpty(part.Name) && part.IsExpanded.HasValue select part.Name;

            // Return a list containing the results.
            return results.ToList<String>();
        }
        /// <summary>
        /// Names of the saved pin assignments that carry an expansion state, whether expanded or
        /// not.
        /// </summary>
        private static IList<string> GetWatchElementIsExpandedPinAssignments(IEnumerable<Datum> data)
        {
            // LINQ
            var results = from part in data where part.Type == Constants.Layout.Data.WatchElement.PIN_ASSIGNMENT_PATH_COMPONENT_NAME && !String.IsNullOrEmpty(part.Name) && part.IsExpanded.HasValue select part.Name;

            // Return a list containing the results.
            return results.ToList<String>();
        }
        /// <summary>
        /// Pairs of name and friendly name of the saved parameter entries; an entry missing either
        /// one is skipped.
        /// </summary>
        private static IList<Tuple<string, string>> GetParameterFriendlyNames(IEnumerable<Datum> data)
        {
            // LINQ
            var results = from part in data where part.Type == Constants.Layout.Data.WatchElement.PARAMETER_PATH_COMPONENT_NAME && !String.IsNullOrEmpty(part.Name) && !String.IsNullOrEmpty(part.FriendlyName) select new Tuple<string, string>(part.Name, part.FriendlyName);

            // Return a list containing the results.
            return results.ToList<Tuple<string, string>>();
        }
        private static IList<Tuple<string, string>> GetPinAssignmentFriendlyNames(IEnumerable<Datum> data)
        {
            IList<Tuple<string, string>> results = Enumerable.Empty<Tuple<string, string>>().ToList();
            return results;
        }
        private static IList<Tuple<string, string>> GetPinAssignmentFriendlyNames(IList<DeviceDescription> data, CultureInfo cultureInfo, string[] deviceNames)
        {
            // A missing culture, no device names, or an empty array give an empty list.
            if (cultureInfo == null || deviceNames == null || deviceNames.Any() == false)
            {
                return new List<Tuple<string, string>>();
            }

            // Gives one display name per distinct pin assignment of the named devices. The name
            // comes from the first description with that assignment, whichever device that
            // description belongs to.
            var pinAssignmentFriendlyNames = data.Where(d => deviceNames.Contains(d.DeviceName)).Select(d => d.PinAssignment).Distinct().Select(
                a => {
                    return new Tuple<string, string>(a, data.Where(n => n.PinAssignment == a).Select(d => d.TryGetDisplayName(cultureInfo.Name)).FirstOrDefault());
                }
                ).ToList();

            // Assignments without a display name are dropped, and the rest are sorted by display
            // name, so ("A2", "Current") comes before ("A1", "Voltage").
            return pinAssignmentFriendlyNames.Where(t => string.IsNullOrWhiteSpace(t.Item2) == false).Distinct().OrderBy(t => t.Item2).ToList();
        }
        /// <summary>
        /// Pairs of name and friendly name of the saved group entries; an entry missing either one
        /// is skipped.
        /// </summary>
        private static IList<Tuple<string, string>> GetParamGroupFriendlyNames(IEnumerable<Datum> data)
        {
            // LINQ
            var results = from part in data where part.Type == Constants.Layout.Data.WatchElement.GROUP_PATH_COMPONENT_NAME && !String.IsNullOrEmpty(part.Name) && !String.IsNullOrEmpty(part.FriendlyName) select new Tuple<string, string>(part.Name, part.FriendlyName);

            // Return a list containing the results.
            return results.ToList<Tuple<string, string>>();
        }
        private static IList<Tuple<string, string>> GetParameterFriendlyNames(IList<DeviceParameter> data, CultureInfo cultureInfo)
        {
            if (data == null)
            {
                return new List<Tuple<string, string>>();
            }

            // One pair per parameter name, in name order. The display name is the first non-null
            // one among that name's entries, or null when there is none or the culture is null.
            return data.GroupBy(d => d.ParamName).OrderBy(g => g.Key).Select(g => new Tuple<string, string>(g.Key, cultureInfo == null ? null : g.Select(m => m.TryGetDisplayName(cultureInfo.Name)).FirstOrDefault(n => n != null))).Distinct().ToList();
        }

        #endregion
    }
}
