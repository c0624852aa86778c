/*
 * Shows a Plvc device's identifying and status values as a sorted, bindable list and gates menu
 * commands by access level. Init fills the label texts. Start then calls
 * ProcessAccessLevelChanged, which builds the item list, sets the CanExecute flags and
 * UiAccessLevel, fills DeviceInfos on the UI thread and sorts it. Each parameter callback joins
 * device parameter values by type into valuesForDisplay under an item name and refreshes the list
 * from the stored items. Configuration keys can overwrite the flags later, the SaveToEeprom and
 * ResetSoft commands check them, and a timer tick may queue one reconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;
using LANRITRO.Configuration;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace LANRITRO.UI.Plvc
{
    using LANRITRO.UI.Plvc.PinAssignments;
    using LANRITRO.UI.Devices.Plvc;
    using DeviceInfo = LANRITRO.UI.Devices.Plvc.DeviceInfo;

    /// <summary>
    /// Shows the device information of Plvc devices
    /// </summary>
    public partial class PlvcDeviceInfo :
        PlvcUserInterfaceBase
    {

        #region Infos

        /// <summary>
        /// Contains the type of this module while runtime
        /// </summary>
        private static readonly Type thisType = typeof(PlvcDeviceInfo);

        #endregion

        #region Actions / States

        /// <summary>
        /// Each CanExecute flag is written from the access level by
        /// ProcessAccessLevelChanged(ulong?) and from configuration keys through
        /// actionFilterPredicateDict, and whichever runs last decides. The setters only store the
        /// value and raise no change notification.
        /// </summary>
        bool canExecuteUiShowPlvcBatchProcessor;
        public bool CanExecuteUiShowPlvcBatchProcessor
        {
            get => canExecuteUiShowPlvcBatchProcessor;
            protected set { canExecuteUiShowPlvcBatchProcessor = value; }
        }

        bool canExecuteUiShowPlvcCyclicMessageReceiver;
        public bool CanExecuteUiShowPlvcCyclicMessageReceiver
        {
            get => canExecuteUiShowPlvcCyclicMessageReceiver;
            protected set { canExecuteUiShowPlvcCyclicMessageReceiver = value; }
        }

        bool canExecuteUiShowPlvcScope;
        public bool CanExecuteUiShowPlvcScope
        {
            get => canExecuteUiShowPlvcScope;
            protected set { canExecuteUiShowPlvcScope = value; }
        }

        bool canExecuteUiShowPlvcTerminal;
        public bool CanExecuteUiShowPlvcTerminal
        {
            get => canExecuteUiShowPlvcTerminal;
            protected set { canExecuteUiShowPlvcTerminal = value; }
        }

        bool canExecuteUiShowPlvcTransmitBinary;
        public bool CanExecuteUiShowPlvcTransmitBinary
        {
            get => canExecuteUiShowPlvcTransmitBinary;
            protected set { canExecuteUiShowPlvcTransmitBinary = value; }
        }

        bool canExecuteUiShowPlvcVisualizer;
        public bool CanExecuteUiShowPlvcVisualizer
        {
            get => canExecuteUiShowPlvcVisualizer;
            protected set { canExecuteUiShowPlvcVisualizer = value; }
        }

        bool canExecuteSaveToEeprom;
        public bool CanExecuteSaveToEeprom
        {
            get => canExecuteSaveToEeprom;
            protected set { canExecuteSaveToEeprom = value; }
        }

        bool canExecuteResetSoft;
        public bool CanExecuteResetSoft
        {
            get => canExecuteResetSoft;
            protected set { canExecuteResetSoft = value; }
        }


        #endregion

        #region Dependency Properties

        #region DependencyProperty IsVisibleDeviceName

        /// <summary>
        /// Registered without a default, so it is false until the constructor sets it to true; the
        /// change callback is empty, so only bindings react to changes.
        /// </summary>
        public static readonly DependencyProperty IsVisibleDeviceNameProperty = DependencyProperty.Register("IsVisibleDeviceName", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsVisibleDeviceNameChanged)));
        public bool IsVisibleDeviceName
        {
            get { return (bool)GetValue(IsVisibleDeviceNameProperty); }
            set { SetValue(IsVisibleDeviceNameProperty, value); }
        }
        private static void OnIsVisibleDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty IsEnabledDeviceName

        public static readonly DependencyProperty IsEnabledDeviceNameProperty = DependencyProperty.Register("IsEnabledDeviceName", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledDeviceNameChanged)));
        public bool IsEnabledDeviceName
        {
            get { return (bool)GetValue(IsEnabledDeviceNameProperty); }
            set { SetValue(IsEnabledDeviceNameProperty, value); }
        }
        private static void OnIsEnabledDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty DeviceInfos

        /// <summary>
        /// The per-screen list that the constructor assigns to DeviceInfos; all reads and writes go
        /// through DeviceInfos, so setting that property from outside sends later Set and Sort
        /// calls to the new list.
        /// </summary>
        private readonly DeviceInfo.Data deviceInfos = new DeviceInfo.Data();

        public static readonly DependencyProperty DeviceInfosProperty = DependencyProperty.Register("DeviceInfos", typeof(DeviceInfo.Data), thisType, new PropertyMetadata(new DeviceInfo.Data(), new PropertyChangedCallback(OnDeviceInfosForDisplayChanged)));

        public DeviceInfo.Data DeviceInfos
        {
            get { return (DeviceInfo.Data)GetValue(DeviceInfosProperty); }
            set { SetValue(DeviceInfosProperty, value); }
        }
        private static void OnDeviceInfosForDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty TextDeviceName

        public static readonly DependencyProperty TextDeviceNameProperty = DependencyProperty.Register("TextDeviceName", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTextDeviceNameChanged)));
        public string TextDeviceName
        {
            get { return (string)GetValue(TextDeviceNameProperty); }
            set { SetValue(TextDeviceNameProperty, value); }
        }
        private static void OnTextDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty TextDeviceNameSet

        /// <summary>
        /// Set through UsageText each time the name text box changes, so it mirrors the user's
        /// entry.
        /// </summary>
        public static readonly DependencyProperty TextDeviceNameSetProperty = DependencyProperty.Register("TextDeviceNameSet", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTextDeviceNameSetChanged)));
        public string TextDeviceNameSet
        {
            get { return (string)GetValue(TextDeviceNameSetProperty); }
            set { SetValue(TextDeviceNameSetProperty, value); }
        }
        private static void OnTextDeviceNameSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region Translations

        /// <summary>
        /// Init fills these with fixed English text; they stay null until then, so a list built
        /// before Init shows items with null labels.
        /// </summary>
        string textBaseDevice;
        string textExtension;
        string textGenerated;
        string textProject;
        string textResource;
        string textIP;
        string textTXT;
        string textRtcSec70;

        string textSerialNumber;
        string textUBat;
        string textUPoti;
        string textUPoti2;
        string textTemperature;
        string textPlcDownload;
        string textSoftware;
        #endregion

        #region Public Base Initial Methods

        public PlvcDeviceInfo()
        {
            InitializeComponent();
            // Each screen shows its own list, not the one the property's metadata shares.
            DeviceInfos = deviceInfos;
            IsVisibleDeviceName = true;
            IsEnabledDeviceName = true;
        }

        /// <summary>
        /// Sets the labels before base.Init, so they are ready when Start builds the list; the
        /// result is whatever base.Init returns.
        /// </summary>
        public override bool Init(object o)
        {
            textBaseDevice = "Base device";
            textExtension = "Extension";
            textGenerated = "Generated";
            textProject = "Project";
            textResource = "Resource";
            textIP = "IP";
            textTXT = "Text";
            textRtcSec70 = "Real time clock";
            textSerialNumber = "Serial number";
            textUBat = "Battery voltage";
            textUPoti = "Potentiometer voltage";
            textUPoti2 = "Potentiometer voltage 2";
            textTemperature = "Temperature";
            textPlcDownload = "PLC download";
            textSoftware = "Software";
            return base.Init(o);
        }

        public override void Start()
        {
            base.Start();
            // A null access level becomes 0, and the value is wrapped in the dictionary form the
            // other overload reads, so the list is built and the flags are set as soon as the
            // screen starts; the boxed int 0 converts through Convert.ToUInt64.
            ProcessAccessLevelChanged(new Dictionary<string, object> { { LANRITRO.UI.Constants.ACCESSLEVEL, AccessLevel.Get() ?? 0 } });
        }

        /// <summary>
        /// The items shown, as the access level allows them.
        /// </summary>
        private List<TranslatorAL> dataForDisplay = new List<TranslatorAL>();

        /// <summary>
        /// The device's values of the items, by item name.
        /// </summary>
        private readonly Dictionary<string, object> valuesForDisplay = new Dictionary<string, object>();

        /// <summary>
        /// Only the timer's queued connect increments it, and ProcessIsConnectedChanged resets it
        /// to 0 on disconnect.
        /// </summary>
        private int ConnectionTryCount;

        private void DispatcherEnqueue(Action action)
        {
            // BeginInvoke queues the action on the UI thread and returns at once, so the caller
            // does not wait and any exception surfaces on the UI thread.
            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// The commands whose values set what the screen allows (by the key the configuration
        /// names).
        /// </summary>
        private readonly Dictionary<string, Action<object>> actionFilterPredicateDict = new Dictionary<string, Action<object>>();

        /// <summary>
        /// The device name the user gives (the device as it is used): the project keeps it.
        /// </summary>
        private string UsageText
        {
            set
            {
                // Updates the bound display first, then publishes UpdateDeviceName with the device
                // id and the new text; with no getter, the name can only be read back through
                // TextDeviceNameSet.
                TextDeviceNameSet = value;
                PublishUpdateEvent(this, new ObjectEventArgs(new Dictionary<string, object> { { LANRITRO.Base.Key.Command, Key.Command.UpdateDeviceName }, { nameof(IdPlvc), IdPlvc }, { Key.Command.UpdateDeviceName, value } }));
            }
        }

        /// <summary>
        /// Shows the items the access level allows, with the device's values as far as they are
        /// known.
        /// </summary>
        private void UpdateDataForDisplay(List<TranslatorAL> data)
        {
            // Keeps the list so SetValueForDisplay can rebuild from it later; UiAccessLevel is
            // read once here, before the UI-thread work.
            dataForDisplay = data;
            ulong accessLevel = UiAccessLevel;
            // Invoke is synchronous: a caller on a worker thread waits until the UI thread has
            // applied every item, and a caller on the UI thread runs it inline. Only groups whose
            // AccessLevel is at most the current level count, and items with an empty name, such
            // as the closing entry of the list, are skipped.
            Dispatcher.Invoke(() =>
            {
                // An item new to the list is appended; its index is the key it is sorted by.
                foreach (DataItemForDisplay item in data.Where(t => (ulong)t.AccessLevel <= accessLevel).SelectMany(t => t.Items).Where(i => !string.IsNullOrEmpty(i.Name)))
                {
                    // A value is passed only when one is stored under the item's name; otherwise
                    // null is passed, and Set writes it over any earlier value.
                    DeviceInfos.Set(item.Name, item.Text, valuesForDisplay.TryGetValue(item.Name, out object value) ? value : null, 0xFFFFFFFF);
                    // Set matched the same Name, so First finds that entry. The Index is
                    // overwritten on every pass, also for entries Set found, whose index argument
                    // Set ignores; the order only changes when Sort runs.
                    DeviceInfos.First(p => p.Name == item.Name).Index = item.Index;
                }
            });
        }

        /// <summary>
        /// The value of the parameters of this type becomes the value of the item.
        /// </summary>
        private void SetValueForDisplay(string name, params string[] paramTypes)
        {
            // For each type in turn, the first PlvcData entry with that ParamType gives
            // ValueComputed; missing values drop out and the rest are joined by spaces. Example: X
            // for Extension_01, nothing for Extension_02 and Y for Extension_03 give "X Y". With
            // no DeviceData every lookup is null, and the value is an empty string, not null.
            object value = string.Join(" ", paramTypes.Select(t => DeviceData?.PlvcData.FirstOrDefault(d => d.ParamType == t)?.ValueComputed).Where(v => v != null));
            // The value is kept by item name, so it is used once the item appears, even when the
            // list is still empty now.
            valuesForDisplay[name] = value;
            // Refreshes every allowed item from the stored list, not only this one, and does not
            // sort.
            UpdateDataForDisplay(dataForDisplay);
        }

        #endregion

        #region Protected Base Functions

        protected override void ProcessDeviceTypeChange(string basedevice, string extension1, string extension2, string extension3)
        {
            base.ProcessDeviceTypeChange(basedevice, extension1, extension2, extension3);
        }

        /// <summary>
        /// Once the device's model is known (and whenever it changes) its type is shown.
        /// </summary>
        protected override void ProcessDeviceModelChanged(List<LANRITRO.Devices.Plvc.Parameters.DeviceParameter> parameters)
        {
            // Both values are recomputed through DeviceData; the parameters argument itself is not
            // read.
            ProcessParamBaseDevice();
            ProcessParamExtension1();
        }

        /// <summary>
        /// A configuration that names what the screen allows sets it.
        /// </summary>
        protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
        {
            // Only keys registered in actionFilterPredicateDict act, each with its own value;
            // other keys, and payloads that are not a string-keyed dictionary, are ignored.
            if ((e as ObjectEventArgs)?.Object is Dictionary<string, object> dict)
                foreach (var item in dict)
                    if (actionFilterPredicateDict.TryGetValue(item.Key, out Action<object> action))
                        action(item.Value);
        }

        protected override void ProcessIsConnectedChanged(bool isconnected)
        {
            base.ProcessIsConnectedChanged(isconnected);
            // A lost connection is tried again once.
            if (!isconnected)
                ConnectionTryCount = 0;
        }

        protected override void ProcessIsEnabledPlcProgrammExcutionChanged(bool? isEnabledPlcProgrammExcution)
        {
        }

        protected override void ProcessParamBaseDevice()
        {
            // Each ProcessParam override here maps device parameter types onto one item name from
            // the list built in ProcessAccessLevelChanged.
            SetValueForDisplay("BASE_DEVICE", "BaseDevice");
        }

        protected override void ProcessParamEEMashManDate_00()
        {
        }

        protected override void ProcessParamEEMashManDate_01()
        {
        }

        protected override void ProcessParamEEMashManDate_02()
        {
        }

        protected override void ProcessParamEeMashRepairs()
        {
        }

        protected override void ProcessParamEeMashSerialNo()
        {
        }

        protected override void ProcessParamExtension1()
        {
            // All three extension callbacks rebuild the same EXTENSION value from all three
            // parameters, so a change in any one of them gives the full joined text.
            SetValueForDisplay("EXTENSION", "Extension_01", "Extension_02", "Extension_03");
        }

        protected override void ProcessParamExtension2()
        {
            SetValueForDisplay("EXTENSION", "Extension_01", "Extension_02", "Extension_03");
        }

        protected override void ProcessParamExtension3()
        {
            SetValueForDisplay("EXTENSION", "Extension_01", "Extension_02", "Extension_03");
        }

        protected override void ProcessParamPlcCreation()
        {
        }

        protected override void ProcessParamPLCCyclesSec()
        {
        }

        protected override void ProcessParamPlcDownload()
        {
            // PLCDownload_00 comes first, then PLCDownload_01, joined by a space.
            SetValueForDisplay("PLCD", "PLCDownload_00", "PLCDownload_01");
        }

        protected override void ProcessParamPlcVersion()
        {
        }

        protected override void ProcessParamPlvcDownload()
        {
        }

        protected override void ProcessParamPlvcGenerated()
        {
            SetValueForDisplay("GENERATED", "PlvcGenerated");
        }

        protected override void ProcessParamPlvcProject()
        {
            SetValueForDisplay("PROJECT", "PlvcProject");
        }

        protected override void ProcessParamPlvcResource()
        {
            SetValueForDisplay("RESOURCE", "PlvcResource");
        }

        protected override void ProcessParamPlvcIP()
        {
            SetValueForDisplay("IP", "PlvcIP");
        }

        protected override void ProcessParamPlvcTXT()
        {
            SetValueForDisplay("TXT", "PlvcTXT");
        }

        protected override void ProcessParamRtcSec70()
        {
            // The high and low parts are shown side by side, joined by a space, and are not
            // combined into one number: Hi 1 and Lo 2 show "1 2".
            SetValueForDisplay("RTC", "RTCSec70Hi", "RTCSec70Lo");
        }

        protected override void ProcessParamSerialNo()
        {
            SetValueForDisplay("SN", "SerialNo");
        }

        protected override void ProcessParamSw()
        {
            // Day, month and year are joined in that order with spaces.
            SetValueForDisplay("SW", "SwDay", "SwMonth", "SwYear");
        }

        protected override void ProcessParamUBat()
        {
            SetValueForDisplay("U BAT", "UBat");
        }

        protected override void ProcessParamUPoti()
        {
            SetValueForDisplay("U POTI", "UPoti");
        }

        protected override void ProcessParamTemperature()
        {
            SetValueForDisplay("ST", "Temperature");
        }

        protected override void ProcessParamUserParam_099()
        {
        }

        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
            // A null or empty dictionary leaves the list and the flags as they are.
            if ((dict != null) && (dict.Count > 0))
            {
                var data = new List<TranslatorAL>();
                // A single group at access level 0, so every item passes the level filter at any
                // level. Equal indices are ordered by FriendlyName in Sort: GENERATED and PROJECT,
                // both at 12000, give Generated before Project, and IP and TXT, both at 14000,
                // give IP before Text.
                data.Add(new TranslatorAL(0, new List<DataItemForDisplay>() {
                        new DataItemForDisplay("BASE_DEVICE", "KeyString", textBaseDevice, 10000) ,
                        new DataItemForDisplay("EXTENSION", "KeyString", textExtension, 11000) ,

                        new DataItemForDisplay("GENERATED", "KeyString", textGenerated, 12000),
                        new DataItemForDisplay("PROJECT", "KeyString", textProject, 12000),
                        new DataItemForDisplay("RESOURCE", "KeyString", textResource, 13000),
                        new DataItemForDisplay("IP", "KeyString", textIP, 14000),
                        new DataItemForDisplay("TXT", "KeyString", textTXT, 14000),
                        new DataItemForDisplay("RTC", "KeyString", textRtcSec70, 15000),

                        new DataItemForDisplay("SN", "KeyString", textSerialNumber, 16000),
                        new DataItemForDisplay("U BAT", "KeyString", textUBat, 17000),
                        new DataItemForDisplay("U POTI", "KeyString", textUPoti, 18000),
                        new DataItemForDisplay("U POTI 2", "KeyString", textUPoti2, 18100),
                        new DataItemForDisplay("ST", "KeyString", textTemperature, 19000),

                        new DataItemForDisplay("PLCD", "KeyString", textPlcDownload, 21000),
                        new DataItemForDisplay("SW", "KeyString", textSoftware, 22000),
                        new DataItemForDisplay(string.Empty,-1)
                    }));

                // A missing key throws KeyNotFoundException; any whole number is taken.
                ProcessAccessLevelChanged(Convert.ToUInt64(dict[LANRITRO.UI.Constants.ACCESSLEVEL]));
                // UiAccessLevel must be set before UpdateDataForDisplay, which reads it to filter
                // the groups.
                UiAccessLevel = Convert.ToUInt64(dict[LANRITRO.UI.Constants.ACCESSLEVEL]);
                UpdateDataForDisplay(data);
                // Sorting after the update puts the appended entries into Index order; later value
                // refreshes do not sort again.
                DeviceInfos.Sort();
            }
        }

        private void ProcessAccessLevelChanged(ulong? accesslevel)
        {
            // Each flag is true when the level reaches its threshold. With a null level the lifted
            // comparison is false, so every flag turns false. Example: level 0 against a threshold
            // of 1 gives false.
            CanExecuteUiShowPlvcBatchProcessor = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCBATCHPROCESSOR);
            CanExecuteUiShowPlvcCyclicMessageReceiver = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCCYCLICMESSAGERECEIVER);
            CanExecuteUiShowPlvcScope = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCSCOPE);
            CanExecuteUiShowPlvcTerminal = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCTERMINAL);
            CanExecuteUiShowPlvcTransmitBinary = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWLVCTRANSMITBINARY);
            CanExecuteUiShowPlvcVisualizer = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCVISUALIZER);

            CanExecuteSaveToEeprom = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_SAVE_TO_EEPROM);
            CanExecuteResetSoft = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_RESET_SOFT);

        }

        #endregion

        #region Event Handlers

        private void EventHandler_DeviceName_TextChanged(object sender, EventArgs e)
        {
            // An "as" cast gives null for a sender that is not a TextBox, and the next line
            // would then throw.
            TextBox textBlock = sender as TextBox;
            UsageText = textBlock.Text;
        }
        #endregion

        #region Event Processing Methods - After Event SUBSCRIPTION

        protected override void EventHandler_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The connect runs through the dispatcher because Timer.Elapsed fires on a worker
            // thread. Only a count of zero starts a try, and the count goes up after ConnectToIoEndpoint
            // is called, so each tick before that increment could queue another connect. A null
            // IsEnabledPlcProgrammExcution passes the "!= false" check, and a null IsConnected
            // passes the "!= true" check.
            if ((IsEnabledPlcProgrammExcution != false) && (IsConnected != true) && (ConnectionTryCount == 0) && (IdPlvc != null)) { DispatcherEnqueue(() => { PlvcManager.ConnectToIoEndpoint(IdPlvc); ++ConnectionTryCount; }); }
            // The device's state and type are checked as on every screen.
            base.EventHandler_Timer_Elapsed(sender, e);
        }
        #endregion

        #region More Action Delegates

        /// <summary>
        /// Registers the configuration keys and the menu commands after the base entries, so these
        /// replace any base entry with the same key.
        /// </summary>
        protected override void InitDictCommandAction()
        {
            base.InitDictCommandAction();

            // Actions / States

            actionFilterPredicateDict["canExecuteUiShowPlvcBatchProcessor"] = (d) => { CanExecuteUiShowPlvcBatchProcessor = ((bool?)d == true); };
            // The same rule holds for every key here: the unboxing cast turns a boxed true into
            // true and null into false, while a value that is not a bool throws
            // InvalidCastException inside ProcessUpdateConfiguration.
            actionFilterPredicateDict["canExecuteUiShowPlvcCyclicMessageReceiver"] = (d) => { CanExecuteUiShowPlvcCyclicMessageReceiver = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcScope"] = (d) => { CanExecuteUiShowPlvcScope = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcTerminal"] = (d) => { CanExecuteUiShowPlvcTerminal = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcTransmitBinary"] = (d) => { CanExecuteUiShowPlvcTransmitBinary = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcVisualizer"] = (d) => { CanExecuteUiShowPlvcVisualizer = ((bool?)d == true); };

            // Configuration can set these to true even below the access-level threshold, and a
            // later access-level change sets them back from the level.
            actionFilterPredicateDict["canExecuteSaveToEeprom"] = (d) => { CanExecuteSaveToEeprom = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteResetSoft"] = (d) => { CanExecuteResetSoft = ((bool?)d == true); };

            // The device info actions of the menu.
            DictCommandAction[Key.Command.SaveToEeprom] = e => { if (CanExecuteSaveToEeprom && IdPlvc != null) PlvcManager.SaveToEeprom(IdPlvc); };
            // Both commands do nothing, and give no feedback, when their flag is false or no
            // device id is set.
            DictCommandAction[Key.Command.ResetSoft] = e => { if (CanExecuteResetSoft && IdPlvc != null) PlvcManager.ResetSoft(IdPlvc); };
        }

        #endregion

    }
}
