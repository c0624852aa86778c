using System;
using System.Collections.Generic;
using LANRITRO.IO;
using LANRITRO.IO.Interfaces;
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

        #endregion // FIELS

        #region CONSTRUCTOR

        /// <summary>
        /// Protected, so instances only exist through derived device classes. Identity and layer
        /// properties are filled in by those classes through the protected setters.
        /// </summary>
        protected PlvcBase()
        {
        }

        #endregion // CONSTRUCTOR

        #region PUBLIC METHODS

        public void SetDeviceDatumTimeoutInMs(string paramName, int timeout)
        {
        }

        public void SetDeviceDatumUpdateOnInvalid(string sender, string paramName, bool updateOnInvalid)
        {
        }

        public void SetDeviceDatumValue(string paramName, short value)
        {
        }

        public void SetDeviceDatumValueComputed(string paramName, object value)
        {
        }

        public void DeviceDataClear()
        {
        }

        public void DataOutClear()
        {
        }

        public virtual void Reset()
        {
        }

        public void Identify(string sender)
        {
        }

        public void IdentifyStop(string sender)
        {
        }

        public void StopTerminal()
        {
        }

        public void SendRawData(List<Tuple<string, object>> tuples)
        {
        }

        public void EnableDataInEventReception()
        {
        }

        public void DisableDataInEventReception()
        {
        }

        public void EnableCyclicDeviceIdentification()
        {
        }

        public void DisableCyclicDeviceIdentification()
        {
        }

        public override void DataOut(object sender, EventArgs e)
        {
        }

        public override void DataIn(object sender, EventArgs e)
        {
        }

        public void SaveToEeprom()
        {
        }

        public void ResetSoft()
        {
        }

        public void ResetHard()
        {
        }

        public void ReadPeriodicStart(List<string> paramnames, int? speed)
        {
        }

        public void ReadPeriodicStop()
        {
        }

        public void DisablePlcProgramExecution()
        {
        }

        public void EnablePlcProgramExecution()
        {
        }

        public static bool Init(string parameters, string devicedescriptions, string paramgroups, string devicetypes, string converters, string analoginputtypes, string analoginputtypescanio, string analoginputtypescanioNG, string analoginputtypesstw, string analoginputtypes3xm, string analoginputtypes4cm, string commands, string devicetypemappings, string plvccandelayvalues, string canbuserrors, string plvcradiotypes, string analoginputerrorcodes, string outputerrorcodes, string analoginputcanerrorcodes, string plvcdevicecanbaudrates, string plvcHardwareVersions)
        {
            return true;
        }

        public static bool Init()
        {
            return true;
        }

        #endregion // PUBLIC METHODS

        #region PROTECTED METHODS

        protected override void Process()
        {
        }

        protected override void Open()
        {
        }

        protected override void Close()
        {
        }

        protected override void ProcessTimeout()
        {
        }

        #endregion // PROTECTED METHODS

        #region PRIVATE METHODS

        private static bool InitPlvcExtensionsDefaults()
        {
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
            // A protocol status change triggers a refresh only when the protocol drops out of the
            // ready state. A change back to ready is not recomputed here. It is picked up by the
            // next IoManager or DataProcessor status event, which always call ProcessStatus.
            if (this.Protocol.ProtocolIsStateReady == false)
            {
                this.ProcessStatus();
            }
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

        }

        private void ProcessDataCounterTx()
        {

        }

        #endregion // PRIVATE METHODS

        #region DATA

        protected virtual void DeviceDataCheckIsValid()
        {
        }

        protected void EventHandler_IoManager_Get(object sender, EventArgs e)
        {
        }

        protected virtual void GetData(Dictionary<string, object> dict)
        {
        }

        protected virtual void SetData(Dictionary<string, object> dict)
        {
        }

        protected void SetDataComputed(Dictionary<string, object> dict)
        {
        }

        protected void DeviceDatumHandlerSet(string key, Action<DeviceData> action)
        {
        }

        #endregion // DATA

        #region EVENTS

        public event EventHandler DataCounterRxChanged;

        protected void EventHandler_DataCounterRxChanged(object sender, EventArgs e)
        {
        }

        private void OnDataCounterRxChanged()
        {
        }

        public event EventHandler DataCounterTxChanged;

        protected void EventHandler_DataCounterTxChanged(object sender, EventArgs e)
        {
        }

        private void OnDataCounterTxChanged()
        {
        }

        public event EventHandler MessageCounterRxChanged;

        protected void EventHandler_MessageCounterRxChanged(object sender, EventArgs e)
        {
        }

        private void OnMessageCounterRxChanged()
        {
        }

        public event EventHandler MessageCounterTxChanged;

        protected void EventHandler_MessageCounterTxChanged(object sender, EventArgs e)
        {
        }

        private void OnMessageCounterTxChanged()
        {
        }

        public event EventHandler DeviceDataChanged;

        private void EventHandler_DeviceDataChanged(object sender, EventArgs e)
        {
        }

        private void OnDeviceDataChanged()
        {
        }

        public event EventHandler DeviceDatumValueChanged;

        private void EventHandler_DeviceDatumValueChanged(object sender, EventArgs e)
        {
        }

        private void OnDeviceDatumValueChanged()
        {
        }

        private void EventHandler_DeviceDatumUpdateOnInvalidChangedEvent(object sender, EventArgs e)
        {
        }

        private void OnDeviceDatumUpdateOnInvalidChanged()
        {
        }

        private void EventHandler_DeviceDatumSetTimeoutInMsEvent(object sender, EventArgs e)
        {
        }

        private void OnDeviceDatumSetTimeoutInMsEvent()
        {
        }

        private void EventHandler_DeviceDatumSetValueEvent(object sender, EventArgs e)
        {
        }

        private void OnDeviceDatumSetValueEvent()
        {
        }

        private void EventHandler_DeviceDatumSetValueComputedEvent(object sender, EventArgs e)
        {
        }

        private void OnDeviceDatumSetValueComputedEvent()
        {
        }

        private void EventHandler_DataOutClearEvent(object sender, EventArgs e)
        {
        }

        private void OnDataOutClearEvent()
        {
        }

        private void EventHandler_DeviceDataClearEvent(object sender, EventArgs e)
        {
        }

        private void OnDeviceDataClearEvent()
        {
        }

        private void EventHandler_ResetEvent(object sender, EventArgs e)
        {
        }

        private void OnResetEvent()
        {
        }

        private void OnDisableDataInEventReception()
        {
        }

        private void OnEnableDataInEventReception()
        {
        }

        protected virtual void OnEnableCyclicDeviceIdentification()
        {
        }

        protected virtual void OnDisableCyclicDeviceIdentification()
        {
        }

        private void EventHandler_IdentifyEvent(object sender, EventArgs e)
        {
        }

        private void OnIdentifyEvent()
        {
        }

        protected virtual void ProcessIdentifyEvent(Dictionary<string, object> dict)
        {
        }

        private void EventHandler_IdentifyStopEvent(object sender, EventArgs e)
        {
        }

        private void OnIdentifyStopEvent()
        {
        }

        protected virtual void ProcessIdentifyStopEvent(Dictionary<string, object> dict)
        {
        }

        public event EventHandler DeviceIdentified;

        private void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
        }

        private void OnDeviceIdentified()
        {
        }

        private void ProcessDeviceIdentifier(string basedev_ng, string basedevice, string extension1, string extension2, string extension3)
        {
        }

        private bool Map(ref string basedevice, ref string extension1, ref string extension2, ref string extension3)
        {
            return true;
        }

        private void EventHandler_SaveToEeprom(object sender, EventArgs e)
        {
        }

        private void OnSaveToEeprom()
        {
        }

        protected virtual void ProcessSaveToEeprom()
        {
        }

        private void EventHandler_ResetSoft(object sender, EventArgs e)
        {
        }

        private void OnResetSoft()
        {
        }

        protected virtual void ProcessResetSoft()
        {
        }

        private void EventHandler_ResetHard(object sender, EventArgs e)
        {
        }

        private void OnResetHard()
        {
        }

        protected virtual void ProcessResetHard()
        {
        }

        private void EventHandler_StopTerminal(object sender, EventArgs e)
        {
        }

        private void OnStopTerminal()
        {
        }

        protected virtual void ProcessStopTerminal()
        {
        }

        private void OnReadPeriodicStart()
        {
        }

        protected virtual void ProcessReadPeriodicStart(List<string> paramnames, int? speed)
        {
        }

        private void EventHandler_ReadPeriodicStop(object sender, EventArgs e)
        {
        }

        private void OnReadPeriodicStop()
        {
        }

        private void OnDisablePlcProgramExecution()
        {
        }

        protected virtual void ProcessDisablePlcProgramExecution()
        {
        }

        private void OnEnablePlcProgramExecution()
        {
        }

        protected virtual void ProcessEnablePlcProgramExecution()
        {
        }

        private void OnSendRawData()
        {
        }

        private void ProcessSendRawData(IEnumerable<Tuple<string, object>> tuples)
        {
        }

        #endregion // EVENTS
    }
}
