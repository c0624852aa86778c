using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using LANRITRO.Utility.GenericEventAggregator;
using LANRITRO.UI.Base.Components;
using LANRITRO.UI.Base.UIDesigns;
using LANRITRO.UI.Base.UIElements;

namespace LANRITRO.UI.Plvc
{
    using LANRITRO.UI.Plvc.PinAssignments;
    using LANRITRO.UI.Devices.Plvc;
    using DeviceInfo = LANRITRO.UI.Devices.Plvc.DeviceInfo;

    /// <summary>
    /// Shows the device information of Plvc devices
    /// </summary>
    public partial class PlvcDeviceInfo :
        PlvcParamGroupBase
    {

        #region Infos

        /// <summary>
        /// Contains the type of this module while runtime
        /// </summary>
        private static readonly Type thisType = typeof(PlvcDeviceInfo);

        #endregion

        #region Actions / States

        /// <summary>
        /// Every CanExecute getter returns true and its setter drops the value, so these fields and
        /// all later assignments leave what bindings read unchanged.
        /// </summary>
        bool canExecuteUiShowPlvcBatchProcessor;
        public bool CanExecuteUiShowPlvcBatchProcessor
        {
            get => true;
            protected set { }
        }

        bool canExecuteUiShowPlvcCyclicMessageReceiver;
        public bool CanExecuteUiShowPlvcCyclicMessageReceiver
        {
            get => true;
            protected set { }
        }

        bool canExecuteUiShowPlvcScope;
        public bool CanExecuteUiShowPlvcScope
        {
            get => true;
            protected set { }
        }

        bool canExecuteUiShowPlvcTerminal;
        public bool CanExecuteUiShowPlvcTerminal
        {
            get => true;
            protected set { }
        }

        bool canExecuteUiShowPlvcTransmitBinary;
        public bool CanExecuteUiShowPlvcTransmitBinary
        {
            get => true;
            protected set { }
        }

        bool canExecuteUiShowPlvcVisualizer;
        public bool CanExecuteUiShowPlvcVisualizer
        {
            get => true;
            protected set { }
        }

        bool canExecuteSaveToEeprom;
        public bool CanExecuteSaveToEeprom
        {
            get => true;
            protected set { }
        }

        bool canExecuteResetSoft;
        public bool CanExecuteResetSoft
        {
            get => true;
            protected set { }
        }


        #endregion

        #region Dependency Properties

        #region DependencyProperty IsVisibleDeviceName

        /// <summary>
        /// The CLR wrapper never calls GetValue or SetValue, so code going through
        /// IsVisibleDeviceName skips the registered value and its callback.
        /// </summary>
        public static readonly DependencyProperty IsVisibleDeviceNameProperty = DependencyProperty.Register("IsVisibleDeviceName", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsVisibleDeviceNameChanged)));
        public bool IsVisibleDeviceName
        {
            get { return true; }
            set { }
        }
        private static void OnIsVisibleDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty IsEnabledDeviceName

        public static readonly DependencyProperty IsEnabledDeviceNameProperty = DependencyProperty.Register("IsEnabledDeviceName", typeof(bool), thisType, new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledDeviceNameChanged)));
        public bool IsEnabledDeviceName
        {
            get { return true; }
            set { }
        }
        private static void OnIsEnabledDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty DeviceInfos

        /// <summary>
        /// This instance is a separate list from the default value registered for
        /// DeviceInfosProperty below.
        /// </summary>
        private readonly DeviceInfo.Data deviceInfos = new DeviceInfo.Data();

        /// <summary>
        /// A default value given in metadata is one object shared by every control that has not set
        /// its own value.
        /// </summary>
        public static readonly DependencyProperty DeviceInfosProperty = DependencyProperty.Register("DeviceInfos", typeof(DeviceInfo.Data), thisType, new PropertyMetadata(new DeviceInfo.Data(), new PropertyChangedCallback(OnDeviceInfosForDisplayChanged)));

        /// <summary>
        /// The getter returns null, so calling Sort on DeviceInfos throws NullReferenceException.
        /// </summary>
        public DeviceInfo.Data DeviceInfos
        {
            get { return null; }
            set { }
        }
        private static void OnDeviceInfosForDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty TextDeviceName

        public static readonly DependencyProperty TextDeviceNameProperty = DependencyProperty.Register("TextDeviceName", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTextDeviceNameChanged)));
        public string TextDeviceName
        {
            get { return null; }
            set { }
        }
        private static void OnTextDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region DependencyProperty TextDeviceNameSet

        public static readonly DependencyProperty TextDeviceNameSetProperty = DependencyProperty.Register("TextDeviceNameSet", typeof(string), thisType, new PropertyMetadata(new PropertyChangedCallback(OnTextDeviceNameSetChanged)));
        public string TextDeviceNameSet
        {
            get { return null; }
            set { }
        }
        private static void OnTextDeviceNameSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #endregion

        #region Translations

        /// <summary>
        /// These labels feed the display items; a label that is never assigned stays null.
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
        }

        public override bool Init(object o)
        {
            return true;
        }

        public override void Start()
        {

        }

        #endregion

        #region Protected Base Functions

        protected override void ProcessDeviceTypeChange(string basedevice, string extension1, string extension2, string extension3)
        {
        }

        protected override void ProcessUpdateConfiguration(object sender, EventArgs e)
        {

        }

        protected override void ProcessIsConnectedChanged(bool isconnected)
        {
        }

        protected override void ProcessIsEnabledPlcProgrammExcutionChanged(bool? isEnabledPlcProgrammExcution)
        {
        }

        protected override void ProcessParamBaseDevice()
        {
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
        }

        protected override void ProcessParamExtension2()
        {
        }

        protected override void ProcessParamExtension3()
        {
        }

        protected override void ProcessParamPlcCreation()
        {
        }

        protected override void ProcessParamPLCCyclesSec()
        {
        }

        protected override void ProcessParamPlcDownload()
        {
        }

        protected override void ProcessParamPlcVersion()
        {
        }

        protected override void ProcessParamPlvcDownload()
        {
        }

        protected override void ProcessParamPlvcGenerated()
        {
        }

        protected override void ProcessParamPlvcProject()
        {
        }

        protected override void ProcessParamPlvcResource()
        {
        }

        protected override void ProcessParamPlvcIP()
        {
        }

        protected override void ProcessParamPlvcTXT()
        {
        }

        protected override void ProcessParamRtcSec70()
        {
        }

        protected override void ProcessParamSerialNo()
        {
        }

        protected override void ProcessParamSw()
        {
        }

        protected override void ProcessParamUBat()
        {
        }

        protected override void ProcessParamUPoti()
        {
        }

        protected override void ProcessParamTemperature()
        {
        }

        protected override void ProcessParamUserParam_099()
        {
        }

        protected override void ProcessAccessLevelChanged(Dictionary<string, object> dict)
        {
            // A null or empty dictionary leaves the list and the permission flags as they are.
            if ((dict != null) && (dict.Count > 0))
            {
                // The last number of each item is its sort key. PROJECT shares 12000 with
                // GENERATED, and TXT shares 14000 with IP, so each pair falls back to ordering by
                // friendly name. U POTI 2 uses 18100 so it sorts right after U POTI at 18000.
                var data = new List<TranslatorAL>();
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

                // The unboxing cast to ulong throws KeyNotFoundException when the key is missing,
                // and InvalidCastException when the boxed value is any other type, even an int.
                ProcessAccessLevelChanged((ulong)(dict["CurrentAccessLevel"]));
                // Permissions are set before the items are updated, and sorting comes last so it
                // orders the items just updated.
                UpdateDataForDisplay(data);
                DeviceInfos.Sort();
            }
        }

        /// <summary>
        /// When accesslevel is null, every lifted comparison gives false and each permission is
        /// turned off.
        /// </summary>
        private void ProcessAccessLevelChanged(ulong? accesslevel)
        {
            CanExecuteUiShowPlvcBatchProcessor = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCBATCHPROCESSOR);
            CanExecuteUiShowPlvcCyclicMessageReceiver = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCCYCLICMESSAGERECEIVER);
            CanExecuteUiShowPlvcScope = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCSCOPE);
            CanExecuteUiShowPlvcTerminal = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCTERMINAL);
            // This constant's name differs from the other "UISHOWPLVC..." names; it is used here
            // as written.
            CanExecuteUiShowPlvcTransmitBinary = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWLVCTRANSMITBINARY);
            CanExecuteUiShowPlvcVisualizer = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_UISHOWPLVCVISUALIZER);

            CanExecuteSaveToEeprom = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_SAVE_TO_EEPROM);
            CanExecuteResetSoft = (accesslevel >= Plvc.Base.Param.AccessLevelValues.VALUE_PARAM_AL_ACCESS_LEVEL_TO_EXECUTE_RESET_SOFT);

        }

        #endregion

        #region Event Handlers

        private void EventHandler_DeviceName_TextChanged(object sender, EventArgs e)
        {
            // An "as" cast gives null for a sender that is not a TextBlock, and the next line
            // would then throw.
            TextBlock textBlock = sender as TextBlock;
            UsageText = textBlock.Text;
        }
        #endregion

        #region Event Processing Methods - After Event SUBSCRIPTION

        protected override void EventHandler_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The connect runs through the dispatcher because Timer.Elapsed fires on a worker
            // thread. Only a count of zero starts a try, and the count goes up after ConnectAsync
            // is called, so each tick before that increment could queue another connect. A null
            // PlcProgramExecutionEnabled passes the "!= false" check, and a null IsConnected
            // passes the "!= true" check.
            if ((PlcProgramExecutionEnabled != false) && (IsConnected != true) && (ConnectionTryCount == 0)) { DispatcherEnqueue(() => { PlvcDevice.ConnectAsync(CommunicationType); ++ConnectionTryCount; }); }
        }
        #endregion

        #region More Action Delegates

        protected override void InitDictCommandAction()
        {
            // The base entries are added first, so any key reused below replaces the base action.
            base.InitDictCommandAction();

            // Actions / States

            actionFilterPredicateDict["canExecuteUiShowPlvcBatchProcessor"] = (d) => { CanExecuteUiShowPlvcBatchProcessor = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcCyclicMessageReceiver"] = (d) => { CanExecuteUiShowPlvcCyclicMessageReceiver = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcScope"] = (d) => { CanExecuteUiShowPlvcScope = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcTerminal"] = (d) => { CanExecuteUiShowPlvcTerminal = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcTransmitBinary"] = (d) => { CanExecuteUiShowPlvcTransmitBinary = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteUiShowPlvcVisualizer"] = (d) => { CanExecuteUiShowPlvcVisualizer = ((bool?)d == true); };

            actionFilterPredicateDict["canExecuteSaveToEeprom"] = (d) => { CanExecuteSaveToEeprom = ((bool?)d == true); };
            actionFilterPredicateDict["canExecuteResetSoft"] = (d) => { CanExecuteResetSoft = ((bool?)d == true); };
        }

        #endregion

    }
}
