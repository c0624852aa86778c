using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Converters;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.IO;
using LANRITRO.IO.DataProcessor;
using LANRITRO.IO.Interfaces;
using LANRITRO.IO.Protocols.AJ71;
using log4net;

namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// The PlvcBase class implements all abstract properties and
    /// methods of the PLVC device communication. Additionally
    /// all virtuals.
    /// Parent classes in use are
    /// - BaseObjectImplementation (using .. as Data)
    /// </summary>
    public abstract class PlvcBase : BaseObjectImplementation, IDevicePlvc, IDevice, IDataOutEventPublisher
    {
        #region PROPERTIES

        /// <summary>
        /// DeviceIndex not in PLVC used.
        /// Device may can send 0 as device index
        /// </summary>
        public byte DeviceIndex
        {
            get; protected set;
        }

        ///<inheritdoc cref="IDevice"/>
        public IProtocol Protocol
        {
            // Must be non-null before any status handler runs, because ProcessStatus and the
            // protocol status handler dereference it without a check.
            get; protected set;
        }

        ///<inheritdoc cref="IDevice"/>
        public string Type
        {
            get; protected set;
        }

        ///<inheritdoc cref="IDevice"/>
        public IDataProcessor DataProcessor
        {
            // ProcessStatus logs DataProcessor.IsRunning, so this must be assigned before status
            // events are wired up.
            get; protected set;
        }

        ///<inheritdoc cref="IDevice"/>
        public string IdIoEndPoint
        {
            get; protected set;
        }

        ///<inheritdoc cref="IDevice"/>
        public IoManager IoManager
        {
            // Public setter. Replacing the manager does not re-run ProcessStatus, so readiness
            // keeps its last value until the next status event.
            get;
            set;
        }

        ///<inheritdoc cref="IDevice"/>
        public bool IsConnected
        {
            get;
            set;
        }

        ///<inheritdoc cref="IDevice"/>
        public bool IsRunningDataProcessor
        {
            // The private setters on the three IsRunning properties mean they change only through
            // SetStatusIsReady, never independently of DeviceIsStateReady.
            get;
            private set;
        }

        ///<inheritdoc cref="IDevice"/>
        public bool IsRunningProtocol
        {
            get;
            private set;
        }

        ///<inheritdoc cref="IDevice"/>
        public bool IsRunningIoEndPoint
        {
            get;
            private set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public string BaseDevice
        {
            get;
            protected set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public string BaseDev_NG
        {
            get;
            protected set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public string Extension1
        {
            get;
            protected set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public string Extension2
        {
            get;
            protected set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public string Extension3
        {
            get;
            protected set;
        }

        ///<inheritdoc cref="IDevicePlvc"/>
        public int IsConnectedTimeoutInMs
        {
            get; set;
        }

        /// <summary>
        /// The data of the device, one datum per catalogue parameter: before identification the
        /// identification parameters, afterwards those of the identified device and extensions.
        /// </summary>
        public DeviceData DeviceData { get; } = new DeviceData();

        /// <summary>
        /// The last error of the device; Reset clears it.
        /// </summary>
        public DeviceError Error { get; set; }

        /// <summary>
        /// Ready once protocol, data processor and end point run.
        /// </summary>
        public bool Ready => DeviceIsStateReady;

        int IDevice.Status => Status.Value;

        /// <summary>
        /// The end point configuration (serial, network or CAN) the device opens its link with.
        /// </summary>
        protected IConfiguration ConfigurationIoEndPoint { get; set; }

        /// <summary>
        /// The catalogue, loaded once by Init: the tables and the devices built from them.
        /// </summary>
        public static DeviceParameters DeviceParameters { get; private set; }
        public static DeviceDescriptions DeviceDescriptions { get; private set; }
        public static DeviceParamGroups DeviceParamGroups { get; private set; }
        public static DeviceTypes DeviceTypes { get; private set; }
        public static DeviceTypeMappings DeviceTypeMappings { get; private set; }
        public static DeviceConverters DeviceConverters { get; private set; }
        public static DeviceAnalogInputTypes DeviceAnalogInputTypes { get; private set; }
        public static Dictionary<string, DeviceAnalogInputTypes> AnalogInputTypes { get; } = new Dictionary<string, DeviceAnalogInputTypes>();
        public static DeviceCommands DeviceCommands { get; private set; }
        public static DeviceCanBusErrors DeviceCanBusErrors { get; private set; }
        public static Parameters.Devices Devices { get; private set; }

        #endregion // PROPERTIES
        #region DEFINITIONS

        /// <summary>
        /// Description
        /// - BaseDev_NG
        ///     - "0" oder leer üblichweise
        ///     - "-1" kommt vor, wenn Basisgerät nicht als NG erkannt wird (bei OPP/TLV 'mb'), ebenso bei DRVP
        ///     - "-2" kommt exklusiv bei CANIO-SM vor, ebenso leer.
        /// </summary>
        private static List<string> BaseDev_NG_InValidValues = new List<string>() { "0", "-1", "-2" };

        /// <summary>
        /// Anzahl der Wiederholungen beim Senden des Terminal-Stopps.
        /// </summary>
        private static int ProcessStopTerminalSendRepetitions = 6;

        /// <summary>
        /// Pause zwischen den Wiederholungen beim Senden des Terminal-Stopps.
        /// </summary>
        private static int ProcessStopTerminalSendPauseInMs = 50;

        #endregion // DEFINITIONS

        #region FIELDS

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(PlvcBase));

        private static readonly object initLocker = new object();

        /// <summary>
        /// Terminal stop sequence (ESC).
        /// </summary>
        private static readonly byte[] StopTerminalBytes = { 0x1B };

        /// <summary>
        /// Identification is repeated at this interval while cyclic identification is on.
        /// </summary>
        private static int CyclicDeviceIdentificationIntervalInMs = 5000;

        private bool isEnabledCyclicDeviceIdentification;
        private DateTime dateTimeIdentified = DateTime.MinValue;
        private bool isEnabledDataInEventReception = true;
        private readonly Dictionary<string, Action<DeviceData>> deviceDatumHandlers = new Dictionary<string, Action<DeviceData>>();

        #endregion // FIELS

        #region CONSTRUCTOR

        /// <summary>
        /// Protected, so instances only exist through derived device classes. Identity and layer
        /// properties are filled in by those classes through the protected setters.
        /// </summary>
        protected PlvcBase()
        {
            Init();
            DeviceData.ValueChanged += EventHandler_DeviceDatumValueChanged;
            DeviceData.CollectionChanged += (sender, e) => EventHandler_DeviceDataChanged(sender, e);
            // Until the device is identified it holds only the identification parameters.
            SetDeviceData(new[] { Key.ParamNames.BaseDevice, Key.ParamNames.BaseDev_NG, Key.ParamNames.Extension1, Key.ParamNames.Extension2, Key.ParamNames.Extension3 }
                .Select(name => DeviceParameters.FirstOrDefault(p => p.ParamName == name)).Where(p => p != null));
        }

        #endregion // CONSTRUCTOR

        #region PUBLIC METHODS

        /// <summary>
        /// The descriptions of a memory of the device for the system screen (BaseSystem.Describe):
        /// DATALOG, the one memory held here, is the data the device has read, each datum with its
        /// value in the block of its parameter group; paramNames narrows them (null: all).
        /// </summary>
        public Dictionary<string, object> GetMemoryDescriptions(ControlDeviceMemoryType memoryType, IEnumerable<string> paramNames)
        {
            return BaseSystem.Describe(DeviceData.ToList().Where(d => paramNames == null || paramNames.Contains(d.ParamName)).Select(d => (d.ParamGroup, d.ParamName, d.Value)));
        }

        public void SetDeviceDatumTimeoutInMs(string paramName, int timeout)
        {
            DeviceData.SetTimeoutInMs(paramName, timeout);
            OnDeviceDatumSetTimeoutInMsEvent();
        }

        public void SetDeviceDatumUpdateOnInvalid(string sender, string paramName, bool updateOnInvalid)
        {
            DeviceData.Get(paramName)?.SetUpdateOnInvalid(sender, updateOnInvalid);
            DeviceData.SetUpdateOnInvalid(sender, paramName, updateOnInvalid);
            OnDeviceDatumUpdateOnInvalidChanged();
        }

        /// <summary>
        /// Writes a raw value to the device.
        /// </summary>
        public void SetDeviceDatumValue(string paramName, short value)
        {
            PutMessage(EventHandler_DeviceDatumSetValueEvent, new object[] { new Dictionary<string, object> { { paramName, value } } });
        }

        /// <summary>
        /// Writes a value as shown (converted), e.g. 12.5 mA, to the device.
        /// </summary>
        public void SetDeviceDatumValueComputed(string paramName, object value)
        {
            PutMessage(EventHandler_DeviceDatumSetValueComputedEvent, new object[] { new Dictionary<string, object> { { paramName, value } } });
        }

        public void DeviceDataClear()
        {
            EventHandler_DeviceDataClearEvent(this, EventArgs.Empty);
        }

        public void DataOutClear()
        {
            EventHandler_DataOutClearEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears the data and the error of the device.
        /// </summary>
        public virtual void Reset()
        {
            EventHandler_ResetEvent(this, EventArgs.Empty);
        }

        public void Identify(string sender)
        {
            PutMessage(EventHandler_IdentifyEvent, new object[] { new Dictionary<string, object> { { KeySender, sender } } });
        }

        public void IdentifyStop(string sender)
        {
            PutMessage(EventHandler_IdentifyStopEvent, new object[] { new Dictionary<string, object> { { KeySender, sender } } });
        }

        public void StopTerminal()
        {
            PutMessage(EventHandler_StopTerminal, null);
        }

        /// <summary>
        /// Waits, at most timeoutInMs, until the device has done what it was asked before (e.g. a
        /// terminal stop or the cancel of a transfer), so that it may be stopped.
        /// </summary>
        internal void WaitForMessagesDone(int timeoutInMs)
        {
            var done = new ManualResetEventSlim();
            if (PutMessage((sender, e) => done.Set(), null))
                done.Wait(timeoutInMs);
        }

        /// <summary>
        /// Sends the named data (parameter values, bytes or text, a file to transfer) to the
        /// device as its protocol does.
        /// </summary>
        public void SendRawData(List<Tuple<string, object>> tuples)
        {
            PutMessage((sender, e) => { OnSendRawData(); ProcessSendRawData(tuples); }, null);
        }

        public void EnableDataInEventReception()
        {
            isEnabledDataInEventReception = true;
            OnEnableDataInEventReception();
        }

        public void DisableDataInEventReception()
        {
            isEnabledDataInEventReception = false;
            OnDisableDataInEventReception();
        }

        public void EnableCyclicDeviceIdentification()
        {
            PutMessage((sender, e) => OnEnableCyclicDeviceIdentification(), null);
        }

        public void DisableCyclicDeviceIdentification()
        {
            PutMessage((sender, e) => OnDisableCyclicDeviceIdentification(), null);
        }

        /// <summary>
        /// Data for the device from its subscribers (e.g. the manager) are sent as raw data.
        /// </summary>
        public override void DataOut(object sender, EventArgs e)
        {
            base.DataOut(sender, e);
        }

        /// <summary>
        /// What the link delivers is queued for the worker, which hands it to ProcessDataIn.
        /// </summary>
        public override void DataIn(object sender, EventArgs e)
        {
            base.DataIn(sender, e);
        }

        public void SaveToEeprom()
        {
            PutMessage(EventHandler_SaveToEeprom, null);
        }

        public void ResetSoft()
        {
            PutMessage(EventHandler_ResetSoft, null);
        }

        public void ResetHard()
        {
            PutMessage(EventHandler_ResetHard, null);
        }

        public void ReadPeriodicStart(List<string> paramnames, int? speed)
        {
            PutMessage((sender, e) => { OnReadPeriodicStart(); ProcessReadPeriodicStart(paramnames, speed); }, null);
        }

        public void ReadPeriodicStop()
        {
            PutMessage(EventHandler_ReadPeriodicStop, null);
        }

        public void DisablePlcProgramExecution()
        {
            PutMessage((sender, e) => OnDisablePlcProgramExecution(), null);
        }

        public void EnablePlcProgramExecution()
        {
            PutMessage((sender, e) => OnEnablePlcProgramExecution(), null);
        }

        /// <summary>
        /// Loads the catalogue from the tables given as XML text; false when a table cannot be
        /// read or the tables do not fit together.
        /// </summary>
        public static bool Init(string parameters, string devicedescriptions, string paramgroups, string devicetypes, string converters, string analoginputtypes, string analoginputtypescanio, string analoginputtypescanioNG, string analoginputtypesstw, string analoginputtypes3xm, string analoginputtypes4cm, string commands, string devicetypemappings, string plvccandelayvalues, string canbuserrors, string plvcradiotypes, string analoginputerrorcodes, string outputerrorcodes, string analoginputcanerrorcodes, string plvcdevicecanbaudrates, string plvcHardwareVersions)
        {
            lock (initLocker)
            {
                try
                {
                    var deviceParameters = new DeviceParameters();
                    var deviceDescriptions = new DeviceDescriptions();
                    var deviceParamGroups = new DeviceParamGroups();
                    var deviceTypes = new DeviceTypes();
                    var deviceConverters = new DeviceConverters();
                    var deviceCommands = new DeviceCommands();
                    var deviceTypeMappings = new DeviceTypeMappings();
                    var deviceCanBusErrors = new DeviceCanBusErrors();
                    bool ok = deviceParameters.Parse(parameters)
                        & deviceDescriptions.Parse(devicedescriptions)
                        & deviceParamGroups.Parse(paramgroups)
                        & deviceTypes.Parse(devicetypes)
                        & deviceConverters.Parse(converters)
                        & deviceCommands.Parse(commands)
                        & deviceTypeMappings.Parse(devicetypemappings)
                        & deviceCanBusErrors.Parse(canbuserrors);

                    var analogInputTypes = new Dictionary<string, string>
                    {
                        { nameof(Properties.Resources.AnalogInputTypes), analoginputtypes },
                        { nameof(Properties.Resources.AnalogInputTypesCanio), analoginputtypescanio },
                        { nameof(Properties.Resources.AnalogInputTypesCanioNG), analoginputtypescanioNG },
                        { nameof(Properties.Resources.AnalogInputTypesSTW), analoginputtypesstw },
                        { nameof(Properties.Resources.AnalogInputTypes3XM), analoginputtypes3xm },
                        { nameof(Properties.Resources.AnalogInputTypes4CM), analoginputtypes4cm },
                    };
                    foreach (var table in analogInputTypes)
                    {
                        var types = new DeviceAnalogInputTypes();
                        ok &= types.Parse(table.Value);
                        AnalogInputTypes[table.Key] = types;
                    }

                    var valueTexts = new Dictionary<string, string>
                    {
                        { nameof(Properties.Resources.PlvcCanDelayValues), plvccandelayvalues },
                        { nameof(Properties.Resources.PlvcRadioTypes), plvcradiotypes },
                        { nameof(Properties.Resources.AnalogInputErrorCodes), analoginputerrorcodes },
                        { nameof(Properties.Resources.OutputErrorCodes), outputerrorcodes },
                        { nameof(Properties.Resources.AnalogInputCanErrorCodes), analoginputcanerrorcodes },
                        { nameof(Properties.Resources.PlvcDeviceCanBaudrates), plvcdevicecanbaudrates },
                        { nameof(Properties.Resources.HardwareVersions), plvcHardwareVersions },
                    };
                    foreach (var table in valueTexts)
                        IO.AllValueTexts.Set(table.Key, ParameterHelper.Parse(XElement.Parse(table.Value)).Select(DeviceParameterValueText.FromDictionary));

                    Devices = Parameters.Devices.GetDevices(deviceDescriptions.Get(), deviceParameters.Get(), deviceParamGroups.Get(), deviceTypes.Get(), deviceConverters.Get());
                    DeviceParameters = deviceParameters;
                    DeviceDescriptions = deviceDescriptions;
                    DeviceParamGroups = deviceParamGroups;
                    DeviceTypes = deviceTypes;
                    DeviceTypeMappings = deviceTypeMappings;
                    DeviceConverters = deviceConverters;
                    DeviceCommands = deviceCommands;
                    DeviceCanBusErrors = deviceCanBusErrors;
                    DeviceAnalogInputTypes = AnalogInputTypes[nameof(Properties.Resources.AnalogInputTypes)];
                    DeviceConverters.Instance = deviceConverters;
                    deviceConverters.DeviceParameters = deviceParameters;
                    return InitPlvcExtensionsDefaults() && ok;
                }
                catch (Exception ex)
                {
                    log.Error("Catalogue not loaded", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads the catalogue shipped with the assembly, once.
        /// </summary>
        public static bool Init()
        {
            lock (initLocker)
            {
                if (Devices != null)
                    return true;
                return Init(Properties.Resources.Parameters, Properties.Resources.DeviceDescriptions, Properties.Resources.ParamGroups, Properties.Resources.DeviceTypes, Properties.Resources.Converters,
                    Properties.Resources.AnalogInputTypes, Properties.Resources.AnalogInputTypesCanio, Properties.Resources.AnalogInputTypesCanioNG, Properties.Resources.AnalogInputTypesSTW, Properties.Resources.AnalogInputTypes3XM, Properties.Resources.AnalogInputTypes4CM,
                    Properties.Resources.Commands, Properties.Resources.DeviceTypeMappings, Properties.Resources.PlvcCanDelayValues, Properties.Resources.CanBusErrors, Properties.Resources.PlvcRadioTypes,
                    Properties.Resources.AnalogInputErrorCodes, Properties.Resources.OutputErrorCodes, Properties.Resources.AnalogInputCanErrorCodes, Properties.Resources.PlvcDeviceCanBaudrates, Properties.Resources.HardwareVersions);
            }
        }

        #endregion // PUBLIC METHODS

        #region PROTECTED METHODS

        protected override void Process()
        {
        }

        /// <summary>
        /// Asks the IO manager for the end point of the configuration; EventHandler_IoManager_Get
        /// then starts it.
        /// </summary>
        protected override void Open()
        {
            IoManager = IoManager ?? IoManager.Default;
            IoManager.StatusChanged += EventHandler_IoManager_StatusChanged;
            IoManager.DataCounterRxChanged += EventHandler_IoManager_DataCounterRxChanged;
            IoManager.DataCounterTxChanged += EventHandler_IoManager_DataCounterTxChanged;
            IoManager.Get(Id, ConfigurationIoEndPoint, EventHandler_IoManager_Get);
        }

        protected override void Close()
        {
            DisconnectIoEndPoint();
            IoManager.StatusChanged -= EventHandler_IoManager_StatusChanged;
            IoManager.DataCounterRxChanged -= EventHandler_IoManager_DataCounterRxChanged;
            IoManager.DataCounterTxChanged -= EventHandler_IoManager_DataCounterTxChanged;
            if (IdIoEndPoint != null)
                IoManager.Stop(Id, IdIoEndPoint);
            IsConnected = false;
            SetStatusIsReady(false, false, false);
        }

        /// <summary>
        /// Once per interval: data not updated within their timeout become invalid, and a cyclic
        /// identification is repeated when due.
        /// </summary>
        protected override void ProcessTimeout()
        {
            DeviceDataCheckIsValid();
            if (isEnabledCyclicDeviceIdentification && Ready && (DateTime.Now - dateTimeIdentified).TotalMilliseconds >= CyclicDeviceIdentificationIntervalInMs)
            {
                dateTimeIdentified = DateTime.Now;
                EventHandler_IdentifyEvent(this, new ObjectEventArgs(new object[] { new Dictionary<string, object> { { KeySender, nameof(EnableCyclicDeviceIdentification) } } }));
            }
        }

        /// <summary>
        /// Takes the id and the end point (serial, network or CAN) of the configuration; the
        /// device's data name the device from the start, so its identification names it too.
        /// </summary>
        protected void SetConfiguration(Configuration.ConfigurationPlvc configuration)
        {
            id = configuration.Id;
            DeviceData.IdPlvc = id;
            ConfigurationIoEndPoint = (IConfiguration)(configuration as Configuration.ConfigurationPlvcSerial)?.ConfigurationSerial
                ?? (IConfiguration)(configuration as Configuration.ConfigurationPlvcNetwork)?.ConfigurationNetwork
                ?? (configuration as Configuration.ConfigurationPlvcCanPeak)?.ConfigurationPcanUsb;
            // On CAN (through a PCAN adapter or a network gateway) the controller takes its data
            // in six-byte pieces on 0x7E1 and replies on 0x7E9 plus its index.
            if (configuration is Configuration.ConfigurationPlvcCan can)
            {
                DeviceIndex = can.PlvcIndex;
                DataProcessor = new DataProcessorCanPlvc(can.ReceiveIndices ?? new List<uint> { (uint)(0x7E9 + can.PlvcIndex) }) { CanIdPlvc = 0x7E1, DeviceIndex = can.PlvcIndex };
            }
            else
            {
                DataProcessor = new DataProcessorBase();
            }
        }

        /// <summary>
        /// Joins the device to its end point: what the device sends goes (on CAN through the data
        /// processor) to the IO manager for the end point; what the end point reads comes
        /// (through the data processor on CAN, through the AJ71 protocol) to DataIn.
        /// </summary>
        private void ConnectIoEndPoint()
        {
            IoManager.DataInEvent += EventHandler_IoManager_DataIn;
            if (DataProcessor is DataProcessorCan)
            {
                DataProcessor.SetEventPublisher((IDataOutEventPublisher)this);
                DataProcessor.DataOutEvent += EventHandler_DataProcessor_DataOut;
                DataProcessor.DataInEvent += Protocol is ProtocolAj71 protocolAj71 ? protocolAj71.DataIn : DataIn;
                DataProcessor.Start();
            }
            else
            {
                IoManager.SetEventPublisher((IDataOutEventPublisher)this);
            }
            Protocol.DataInEvent += DataIn;
            Protocol.StatusChanged += EventHandler_Protocol_StatusChanged;
            DataProcessor.StatusChanged += EventHandler_DataProcessor_StatusChanged;
            Protocol.Start();
        }

        private void DisconnectIoEndPoint()
        {
            IoManager.DataInEvent -= EventHandler_IoManager_DataIn;
            IoManager.RemoveEventPublisher((IDataOutEventPublisher)this);
            DataProcessor.DataOutEvent -= EventHandler_DataProcessor_DataOut;
            Protocol.DataInEvent -= DataIn;
            Protocol.StatusChanged -= EventHandler_Protocol_StatusChanged;
            DataProcessor.StatusChanged -= EventHandler_DataProcessor_StatusChanged;
            Protocol.Stop();
            DataProcessor.Stop();
        }

        private void EventHandler_IoManager_DataIn(object sender, EventArgs e)
        {
            if ((e as EventArgsDataInOut)?.DeviceId != IdIoEndPoint || IdIoEndPoint == null)
                return;
            ProcessDataCounterRx();
            if (DataProcessor is DataProcessorCan dataProcessorCan)
                dataProcessorCan.DataIn(sender, e);
            else if (Protocol is ProtocolAj71 protocolAj71)
                protocolAj71.DataIn(sender, e);
            else
                DataIn(sender, e);
        }

        /// <summary>
        /// The CAN messages of the data processor go to the end point of the device.
        /// </summary>
        private void EventHandler_DataProcessor_DataOut(object sender, EventArgs e)
        {
            if (e is DataPublisherEventArgs message)
                IoManager.DataOut(this, new DataPublisherEventArgs(message.Id, message.Data, message.MessageType) { DeviceId = IdIoEndPoint });
        }

        /// <summary>
        /// Sends bytes towards the device through the data processor and end point.
        /// </summary>
        protected void Send(byte[] bytes)
        {
            OnMessageCounterTxChanged();
            ProcessDataCounterTx();
            if (DataProcessor is DataProcessorCan)
                PublishDataOutEvent(this, new DataPublisherEventArgs(0, bytes, (byte)1) { DeviceId = IdIoEndPoint });
            else
                PublishDataOutEvent(this, new EventArgsDataInOut(this, bytes) { DeviceId = IdIoEndPoint });
        }

        /// <summary>
        /// Hands incoming data on to the device's own subscribers, unless reception is disabled.
        /// </summary>
        protected void Publish(object sender, EventArgs e)
        {
            if (isEnabledDataInEventReception)
                PublishDataInEvent(sender, e);
        }

        /// <summary>
        /// Fills the device data with one datum per parameter, taking names, addresses, limits and
        /// converter from the catalogue.
        /// </summary>
        protected void SetDeviceData(IEnumerable<DeviceParameter> deviceParameters)
        {
            lock (DeviceData)
            {
                // Values already read stay with their parameters.
                List<DeviceDatum> old = DeviceData.ToList();
                DeviceData.RemoveAll();
                foreach (DeviceParameter p in deviceParameters)
                {
                    if (DeviceData.Get(p.ParamName) != null)
                        continue;
                    var datum = new DeviceDatum
                    {
                        ParamName = p.TryGetParamName(),
                        ParamGroup = p.TryGetParamGroup(),
                        PinAssignment = p.TryGetPinAssignment(),
                        ParamType = p.TryGetParamType(),
                        Channel = p.TryGetChannel(),
                        DeviceName = p.DeviceName,
                        Address = p.TryGetAj71Index() ?? -1,
                        TimeoutInMs = p.TryGetTimeout() ?? 0,
                        MinValue = (short?)p.TryGetMinValue(),
                        MaxValue = (short?)p.TryGetMaxValue(),
                        ValueConverterParameter = p.TryGetConverterParameter(),
                        ValueConverter = DeviceConverters.TryGetValueConverter(p.TryGetConverter()),
                    };
                    if (datum.ValueConverter != null)
                    {
                        datum.MinValueComputed = datum.MinValue == null ? null : datum.ValueConverter.Convert(datum.MinValue, datum.ValueConverterParameter);
                        datum.MaxValueComputed = datum.MaxValue == null ? null : datum.ValueConverter.Convert(datum.MaxValue, datum.ValueConverterParameter);
                    }
                    else
                    {
                        datum.MinValueComputed = datum.MinValue;
                        datum.MaxValueComputed = datum.MaxValue;
                    }
                    DeviceDatum read = old.FirstOrDefault(d => d.ParamName == datum.ParamName && d.Value != null);
                    if (read != null)
                    {
                        datum.SetValue(read.Value, read.DateTimeUpdated);
                        datum.IsValid = read.IsValid;
                    }
                    DeviceData.Add(datum);
                }
            }
            OnDeviceDataChanged();
        }

        /// <summary>
        /// Sets a value read from the device; the datum converts it and tells its subscribers.
        /// </summary>
        protected void SetValueRead(DeviceDatum datum, short value)
        {
            datum.IsValid = true;
            if (datum.Value is short old && old == value)
            {
                // The value stays, its time is renewed.
                datum.DateTime = DateTime.Now;
                return;
            }
            datum.Value = value;
        }

        #endregion // PROTECTED METHODS

        #region PRIVATE METHODS

        private static readonly string KeySender = "Sender";

        private static Dictionary<string, object> GetDictionary(EventArgs e)
        {
            return ((e as ObjectEventArgs)?.Object as object[])?.FirstOrDefault() as Dictionary<string, object> ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// The name of the type with value 0 of each extension group ("No Ext1" and so on) is the
        /// default of that extension.
        /// </summary>
        private static bool InitPlvcExtensionsDefaults()
        {
            string extension1 = DeviceTypes.GetByGroupAndValue(DeviceTypes.GroupIdExtension1, 0)?.Name;
            string extension2 = DeviceTypes.GetByGroupAndValue(DeviceTypes.GroupIdExtension2, 0)?.Name;
            string extension3 = DeviceTypes.GetByGroupAndValue(DeviceTypes.GroupIdExtension3, 0)?.Name;
            if (extension1 == null || extension2 == null || extension3 == null)
                return false;
            Key.Extensions.Extension1Default = extension1;
            Key.Extensions.Extension2Default = extension2;
            Key.Extensions.Extension3Default = extension3;
            return true;
        }

        /// <summary>
        /// Single place that writes the three running flags and DeviceIsStateReady, so they always
        /// change together. Pass all three as false to drop the device out of ready in one step.
        /// </summary>
        private void SetStatusIsReady(bool isRunningProtocol, bool isRunningDataProcessor, bool isRunningIoEndPoint)
        {
            // The flags are stored before the conjunction is formed, so each property reflects
            // this call even when the device ends up not ready.
            this.IsRunningProtocol = isRunningProtocol;
            this.IsRunningDataProcessor = isRunningDataProcessor;
            this.IsRunningIoEndPoint = isRunningIoEndPoint;
            // Ready requires all three layers. For example, (true, true, false) gives false, and
            // only (true, true, true) gives true.
            bool isRunning = this.IsRunningIoEndPoint &&
                             this.IsRunningProtocol &&
                             this.IsRunningDataProcessor;
            // Readiness is published through the base class, so anything observing
            // DeviceIsStateReady sees the result of the most recent ProcessStatus call.
            base.DeviceIsStateReady = isRunning;
        }

        /// <summary>
        /// Erzeugt die benötigten Ereignisse.
        /// Es wird jedem Gerät jeder Ereignishandler zugewiesen.
        /// Die Ereignisse erzeugen sich durch initialistion.
        /// Es ist ein gemeinsamer Ereignishandler für alle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_IoManager_StatusChanged(object sender, EventArgs e)
        {
            // This is a shared handler for IoManager status changes. It ignores sender and e and
            // re-evaluates the whole device status.
            ProcessStatus();
        }

        /// <summary>
        /// Gerät recv-counter changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_IoManager_DataCounterRxChanged(object sender, EventArgs e)
        {
            ProcessDataCounterRx();
        }

        /// <summary>
        /// Gerät send-counter changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_IoManager_DataCounterTxChanged(object sender, EventArgs e)
        {
            ProcessDataCounterTx();
        }

        /// <summary>
        /// Procotoll-Zwischenebene status changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_Protocol_StatusChanged(object sender, EventArgs e)
        {
            // A protocol status change, out of the ready state or back into it, recomputes the
            // device's readiness.
            this.ProcessStatus();
        }

        /// <summary>
        /// Das Gerät muss auf Dataprozessor reagieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EventHandler_DataProcessor_StatusChanged(object sender, EventArgs e)
        {
            // This handler also ignores sender and e. The data processor state is logged in
            // ProcessStatus, but the readiness result does not depend on it.
            ProcessStatus();
        }

        /// <summary>
        /// Status ggf. aktualisieren.
        /// </summary>
        protected void ProcessStatus()
        {
            // Every status event lands here, and the logging reads Protocol, DataProcessor and
            // IoManager. All three must be assigned before the first status event is raised, or
            // this throws a NullReferenceException before readiness is updated. Readiness is
            // recomputed from the current state of the layers, never from the event arguments.
            log.Info($"-Protocol: " + this.Protocol.IsRunning + "'" +
                $" MC-Rx: " + this.Protocol.MessageCounterRx);
            log.Info($"-Protocol: " + this.Protocol.IsRunning + "'" +
                $" MC-Tx:" + this.Protocol.MessageCounterTx);
            log.Info($"-DataProces: " + this.DataProcessor.IsRunning);
            log.Info($"-IOMng: " + this.IoManager.IsRunning);
            Console.WriteLine($"-IOMng: " + this.IoManager.EndPointIsRunning);
            Console.WriteLine($"-IOMng: " + this.IoManager.ChannelWriteStreamIsRunning);
            Console.WriteLine($"-IOMng: " + this.IoManager.ChannelReadStreamIsRunning);
            // While the protocol layer is not ready, all three running flags are forced to false.
            // This happens even if the data processor or the I/O manager reports running, so
            // IsRunningIoEndPoint and IsRunningDataProcessor read false whenever the protocol is
            // down.
            if (this.Protocol.ProtocolIsStateReady == false)
            {
                SetStatusIsReady(false, false, false);
                return;
            }
            // Once the protocol is ready, the data processor and I/O endpoint flags are always
            // passed as true. Readiness then depends only on Protocol.IsRunning, and
            // IoManager.IsRunning and DataProcessor.IsRunning are logged but do not take part in
            // it.
            SetStatusIsReady(
                this.Protocol.IsRunning,
                true /* PlvcDevice macht keine Datenaufbereitung und deshalb darf Device aus dem Ready-Status raus*/,
                true);
        }

        private void ProcessDataCounterRx()
        {
            OnDataCounterRxChanged();
        }

        private void ProcessDataCounterTx()
        {
            OnDataCounterTxChanged();
        }

        #endregion // PRIVATE METHODS

        #region DATA

        /// <summary>
        /// A datum with a timeout that was not updated within it becomes invalid.
        /// </summary>
        protected virtual void DeviceDataCheckIsValid()
        {
            foreach (DeviceDatum datum in DeviceData.ToList())
            {
                if (datum.IsValid && datum.TimeoutInMs > 0 && datum.DateTime != null && (DateTime.Now - datum.DateTime.Value).TotalMilliseconds > datum.TimeoutInMs)
                {
                    datum.IsValid = false;
                    datum.Change(true);
                }
            }
        }

        /// <summary>
        /// Answer of the IO manager to Get: the end point of the configuration, which is then
        /// started.
        /// </summary>
        protected void EventHandler_IoManager_Get(object sender, EventArgs e)
        {
            var dict = (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
            if (dict == null || !(dict.Get(LANRITRO.Base.Key.Result) is bool result) || !result)
            {
                log.Error($"{Id}: no end point for {ConfigurationIoEndPoint}");
                return;
            }
            IdIoEndPoint = (string)dict.Get(LANRITRO.Base.Key.Device);
            ConnectIoEndPoint();
            IoManager.Start(Id, IdIoEndPoint);
            IsConnected = true;
            ProcessStatus();
        }

        /// <summary>
        /// Reads the named parameters (the keys of dict) from the device.
        /// </summary>
        protected virtual void GetData(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        /// Writes the named raw values to the device.
        /// </summary>
        protected virtual void SetData(Dictionary<string, object> dict)
        {
        }

        /// <summary>
        /// Writes values as shown: each is converted back to its raw value (against the value read
        /// last) and checked against the parameter's limits. A value that cannot be converted or
        /// lies out of range is not written, and the device error becomes Range.
        /// </summary>
        protected void SetDataComputed(Dictionary<string, object> dict)
        {
            var raw = new Dictionary<string, object>();
            foreach (var item in dict)
            {
                DeviceDatum datum = DeviceData.Get(item.Key);
                if (datum == null)
                {
                    log.Warn($"{Id}: unknown parameter {item.Key}");
                    continue;
                }
                object value = datum.ValueConverter == null ? item.Value : datum.ValueConverter.ConvertBack(item.Value, datum.Value, datum.ValueConverterParameter);
                if (datum.ValueConverter == null && value != null)
                {
                    try
                    {
                        value = Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        value = null;
                    }
                }
                // A part of the word (a PWM ratio, the node id) is checked as computed, the rest of
                // the word aside.
                object ranged = value != null && datum.ValueConverter is ConverterBase { RangeIsComputed: true } ? Convert.ToInt16(datum.ValueConverter.Convert(value, datum.ValueConverterParameter)) : value;
                if (!(value is short) || datum.CheckRangeValue(ranged) != true)
                {
                    log.Warn($"{Id}: {item.Key} = {item.Value} out of range [{datum.MinValueComputed}, {datum.MaxValueComputed}]");
                    Error = DeviceError.Range;
                    continue;
                }
                raw.Add(item.Key, value);
            }
            if (raw.Count > 0)
                SetData(raw);
        }

        /// <summary>
        /// The action runs with the device data each time the value of the datum named key
        /// changes.
        /// </summary>
        protected void DeviceDatumHandlerSet(string key, Action<DeviceData> action)
        {
            lock (deviceDatumHandlers)
                deviceDatumHandlers[key] = action;
        }

        #endregion // DATA

        #region EVENTS

        public event EventHandler DataCounterRxChanged;

        protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
        {
            OnDataCounterRxChanged();
        }

        private void OnDataCounterRxChanged()
        {
            DataCounterRxChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DataCounterTxChanged;

        protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
        {
            OnDataCounterTxChanged();
        }

        private void OnDataCounterTxChanged()
        {
            DataCounterTxChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler MessageCounterRxChanged;

        protected void EventHandler_MessageCounterRxChanged(object sender, EventArgs e)
        {
            OnMessageCounterRxChanged();
        }

        protected void OnMessageCounterRxChanged()
        {
            MessageCounterRxChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler MessageCounterTxChanged;

        protected void EventHandler_MessageCounterTxChanged(object sender, EventArgs e)
        {
            OnMessageCounterTxChanged();
        }

        private void OnMessageCounterTxChanged()
        {
            MessageCounterTxChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DeviceDataChanged;

        private void EventHandler_DeviceDataChanged(object sender, EventArgs e)
        {
            // Adds and removes while the data are rebuilt are told once, when the rebuild ends.
            if (System.Threading.Monitor.IsEntered(DeviceData))
                return;
            OnDeviceDataChanged();
        }

        private void OnDeviceDataChanged()
        {
            DeviceDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DeviceDatumValueChanged;

        /// <summary>
        /// A datum changed: its handler set through DeviceDatumHandlerSet runs, then the
        /// subscribers learn of it with the datum as sender.
        /// </summary>
        private void EventHandler_DeviceDatumValueChanged(object sender, EventArgs e)
        {
            Action<DeviceData> action = null;
            if (sender is DeviceDatum datum)
                lock (deviceDatumHandlers)
                    deviceDatumHandlers.TryGetValue(datum.ParamName, out action);
            action?.Invoke(DeviceData);
            OnDeviceDatumValueChanged(sender);
        }

        private void OnDeviceDatumValueChanged(object datum = null)
        {
            DeviceDatumValueChanged?.Invoke(datum ?? this, EventArgs.Empty);
        }

        private void EventHandler_DeviceDatumUpdateOnInvalidChangedEvent(object sender, EventArgs e)
        {
            OnDeviceDatumUpdateOnInvalidChanged();
        }

        private void OnDeviceDatumUpdateOnInvalidChanged()
        {
            log.Debug($"{Id}: OnDeviceDatumUpdateOnInvalidChanged");
        }

        private void EventHandler_DeviceDatumSetTimeoutInMsEvent(object sender, EventArgs e)
        {
            OnDeviceDatumSetTimeoutInMsEvent();
        }

        private void OnDeviceDatumSetTimeoutInMsEvent()
        {
            log.Debug($"{Id}: OnDeviceDatumSetTimeoutInMsEvent");
        }

        private void EventHandler_DeviceDatumSetValueEvent(object sender, EventArgs e)
        {
            OnDeviceDatumSetValueEvent();
            SetData(GetDictionary(e));
        }

        private void OnDeviceDatumSetValueEvent()
        {
            log.Debug($"{Id}: OnDeviceDatumSetValueEvent");
        }

        private void EventHandler_DeviceDatumSetValueComputedEvent(object sender, EventArgs e)
        {
            OnDeviceDatumSetValueComputedEvent();
            SetDataComputed(GetDictionary(e));
        }

        private void OnDeviceDatumSetValueComputedEvent()
        {
            log.Debug($"{Id}: OnDeviceDatumSetValueComputedEvent");
        }

        private void EventHandler_DataOutClearEvent(object sender, EventArgs e)
        {
            OnDataOutClearEvent();
        }

        private void OnDataOutClearEvent()
        {
            ClearQueueDataOut();
        }

        private void EventHandler_DeviceDataClearEvent(object sender, EventArgs e)
        {
            OnDeviceDataClearEvent();
        }

        /// <summary>
        /// Every datum loses its value and becomes invalid; the data themselves stay.
        /// </summary>
        private void OnDeviceDataClearEvent()
        {
            foreach (DeviceDatum datum in DeviceData.ToList())
            {
                datum.SetValue(null, default(DateTime));
                datum.IsValid = false;
            }
            OnDeviceDataChanged();
        }

        private void EventHandler_ResetEvent(object sender, EventArgs e)
        {
            OnResetEvent();
        }

        private void OnResetEvent()
        {
            OnDeviceDataClearEvent();
            Error = DeviceError.NoError;
        }

        private void OnDisableDataInEventReception()
        {
            log.Debug($"{Id}: data in event reception disabled");
        }

        private void OnEnableDataInEventReception()
        {
            log.Debug($"{Id}: data in event reception enabled");
        }

        /// <summary>
        /// While on, the identification is repeated every CyclicDeviceIdentificationIntervalInMs.
        /// </summary>
        protected virtual void OnEnableCyclicDeviceIdentification()
        {
            isEnabledCyclicDeviceIdentification = true;
        }

        protected virtual void OnDisableCyclicDeviceIdentification()
        {
            isEnabledCyclicDeviceIdentification = false;
        }

        private void EventHandler_IdentifyEvent(object sender, EventArgs e)
        {
            OnIdentifyEvent();
            ProcessIdentifyEvent(GetDictionary(e));
        }

        private void OnIdentifyEvent()
        {
            dateTimeIdentified = DateTime.Now;
            log.Debug($"{Id}: identify");
        }

        /// <summary>
        /// Reads the identification parameters; when their values arrive the device is
        /// identified (see ProcessDeviceIdentifier).
        /// </summary>
        protected virtual void ProcessIdentifyEvent(Dictionary<string, object> dict)
        {
            foreach (string name in new[] { Key.ParamNames.BaseDevice, Key.ParamNames.BaseDev_NG, Key.ParamNames.Extension1, Key.ParamNames.Extension2, Key.ParamNames.Extension3 })
                dict[name] = null;
            isIdentifying = true;
            GetData(dict);
        }

        private bool isIdentifying;

        private void EventHandler_IdentifyStopEvent(object sender, EventArgs e)
        {
            OnIdentifyStopEvent();
            ProcessIdentifyStopEvent(GetDictionary(e));
        }

        private void OnIdentifyStopEvent()
        {
            log.Debug($"{Id}: identify stop");
        }

        /// <summary>
        /// Identification values still to come are not taken as an identification.
        /// </summary>
        protected virtual void ProcessIdentifyStopEvent(Dictionary<string, object> dict)
        {
            isIdentifying = false;
        }

        /// <summary>
        /// Called by the protocol once the identification parameters were read: the names of the
        /// device types identify the device.
        /// </summary>
        protected void ProcessIdentifyAnswer()
        {
            if (!isIdentifying)
                return;
            isIdentifying = false;
            string Name(string paramName) => DeviceData.Get(paramName)?.ValueComputed?.ToString();
            ProcessDeviceIdentifier(DeviceData.Get(Key.ParamNames.BaseDev_NG)?.Value?.ToString(), Name(Key.ParamNames.BaseDevice),
                Name(Key.ParamNames.Extension1), Name(Key.ParamNames.Extension2), Name(Key.ParamNames.Extension3));
        }

        public event EventHandler DeviceIdentified;

        private void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            OnDeviceIdentified();
        }

        private void OnDeviceIdentified()
        {
            DeviceIdentified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A valid BaseDev_NG value names the base device in place of BaseDevice; an empty
        /// extension is its default ("No Ext1" ...). The combination is mapped to the project's
        /// types, and the data are rebuilt for the devices found in the catalogue.
        /// </summary>
        private void ProcessDeviceIdentifier(string basedev_ng, string basedevice, string extension1, string extension2, string extension3)
        {
            if (!string.IsNullOrEmpty(basedev_ng) && !BaseDev_NG_InValidValues.Contains(basedev_ng) && int.TryParse(basedev_ng, out int ng))
                basedevice = DeviceTypes.GetByGroupAndValue(DeviceTypes.GroupIdBaseDevice, ng)?.Name ?? basedevice;
            if (string.IsNullOrEmpty(basedevice))
            {
                log.Warn($"{Id}: base device not identified");
                Error = DeviceError.Identification;
                return;
            }
            extension1 = string.IsNullOrEmpty(extension1) ? Key.Extensions.Extension1Default : extension1;
            extension2 = string.IsNullOrEmpty(extension2) ? Key.Extensions.Extension2Default : extension2;
            extension3 = string.IsNullOrEmpty(extension3) ? Key.Extensions.Extension3Default : extension3;
            Map(ref basedevice, ref extension1, ref extension2, ref extension3);

            BaseDev_NG = basedev_ng;
            BaseDevice = basedevice;
            Extension1 = extension1;
            Extension2 = extension2;
            Extension3 = extension3;

            string[] names = new[] { basedevice, extension1, extension2, extension3 }.Where(n => Devices.GetDevice(n) != null).ToArray();
            DeviceData.DeviceNames = names;
            if (names.Length > 0)
                SetDeviceData(names.SelectMany(n => Devices.GetDevice(n).GetDeviceParameters()));
            OnDeviceIdentified();
        }

        /// <summary>
        /// Replaces the combination with its target when DeviceTypeMappings holds one; true then.
        /// </summary>
        private bool Map(ref string basedevice, ref string extension1, ref string extension2, ref string extension3)
        {
            DeviceTypeMapping mapping = DeviceTypeMappings.Get(basedevice, extension1, extension2, extension3);
            if (mapping == null)
                return false;
            basedevice = mapping.BaseDeviceTarget;
            extension1 = mapping.Extension1Target;
            extension2 = mapping.Extension2Target;
            extension3 = mapping.Extension3Target;
            return true;
        }

        private void EventHandler_SaveToEeprom(object sender, EventArgs e)
        {
            OnSaveToEeprom();
        }

        private void OnSaveToEeprom()
        {
            ProcessSaveToEeprom();
        }

        protected virtual void ProcessSaveToEeprom()
        {
        }

        private void EventHandler_ResetSoft(object sender, EventArgs e)
        {
            OnResetSoft();
        }

        private void OnResetSoft()
        {
            ProcessResetSoft();
        }

        protected virtual void ProcessResetSoft()
        {
        }

        private void EventHandler_ResetHard(object sender, EventArgs e)
        {
            OnResetHard();
        }

        private void OnResetHard()
        {
            ProcessResetHard();
        }

        protected virtual void ProcessResetHard()
        {
        }

        private void EventHandler_StopTerminal(object sender, EventArgs e)
        {
            OnStopTerminal();
        }

        private void OnStopTerminal()
        {
            ProcessStopTerminal();
        }

        /// <summary>
        /// Sends the terminal stop (ESC) ProcessStopTerminalSendRepetitions times, pausing between
        /// them.
        /// </summary>
        protected virtual void ProcessStopTerminal()
        {
            for (int i = 0; i < ProcessStopTerminalSendRepetitions; i++)
            {
                if (i > 0)
                    Thread.Sleep(ProcessStopTerminalSendPauseInMs);
                Send(StopTerminalBytes);
            }
        }

        private void OnReadPeriodicStart()
        {
            log.Debug($"{Id}: read periodic start");
        }

        /// <summary>
        /// Starts reading the named parameters periodically; no names (null or empty) stops it.
        /// </summary>
        protected virtual void ProcessReadPeriodicStart(List<string> paramnames, int? speed)
        {
        }

        private void EventHandler_ReadPeriodicStop(object sender, EventArgs e)
        {
            OnReadPeriodicStop();
        }

        private void OnReadPeriodicStop()
        {
            ProcessReadPeriodicStart(null, null);
        }

        private void OnDisablePlcProgramExecution()
        {
            ProcessDisablePlcProgramExecution();
        }

        protected virtual void ProcessDisablePlcProgramExecution()
        {
        }

        private void OnEnablePlcProgramExecution()
        {
            ProcessEnablePlcProgramExecution();
        }

        protected virtual void ProcessEnablePlcProgramExecution()
        {
        }

        private void OnSendRawData()
        {
            log.Debug($"{Id}: send raw data");
        }

        /// <summary>
        /// The named data go to the device as SetData writes them.
        /// </summary>
        private void ProcessSendRawData(IEnumerable<Tuple<string, object>> tuples)
        {
            var dict = new Dictionary<string, object>();
            foreach (var tuple in tuples)
                dict[tuple.Item1] = tuple.Item2;
            SetData(dict);
        }

        #endregion // EVENTS
    }
}
