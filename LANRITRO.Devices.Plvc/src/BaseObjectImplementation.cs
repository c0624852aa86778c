using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using LANRITRO.Configuration;
using LANRITRO.Devices.Plvc.AJ71.RequestPeriodic;
using LANRITRO.Devices.Plvc.Base;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.Devices.Plvc.Transmit.XModem;
using log4net;

namespace LANRITRO.Devices.Plvc
{
    /// <summary>
    /// Worker base of the PLVC manager and of the PLVC devices, on top of the IO worker: the
    /// device's readiness, and for the manager its end point with an rx and a tx pipeline, the
    /// PLC processing pipeline holding the device implementations, the requests written to it,
    /// and logging.
    /// </summary>
    public abstract class BaseObjectImplementation : LANRITRO.IO.BaseObjectImplementation
    {
        #region Device state

        /// <summary>
        /// Set by a device once protocol, data processor and end point run; a change is published
        /// as status Ready or Running.
        /// </summary>
        protected bool DeviceIsStateReady
        {
            get { return deviceIsStateReady; }
            set
            {
                if (deviceIsStateReady == value)
                    return;
                deviceIsStateReady = value;
                OnStatusChanged(value ? Ready : Running);
            }
        }

        private bool deviceIsStateReady;

        #endregion

        #region Identity, configuration, logging

        /// <summary>
        /// The id of the configuration: the manager and the devices it creates share it.
        /// </summary>
        protected string id;

        public new string Id => id ?? base.Id;

        /// <summary>
        /// The kind of object, the first part of its logging name.
        /// </summary>
        public string Type { get; protected set; } = "plvcmanager";

        protected ConfigurationPlvc configuration;

        /// <summary>
        /// The caller of GetId and the callback it gave.
        /// </summary>
        protected string sender;

        public EventHandler EventHandler { get; set; }

        /// <summary>
        /// The end point as text, e.g. "device:/dev/pts/3@9600".
        /// </summary>
        public string Connection => configuration?.ToString();

        /// <summary>
        /// The protocol the device implementations speak, one of Key.ProtocolType.
        /// </summary>
        protected string IOProtocol { get; set; } = Key.ProtocolType.Aj71RequestPeriodic;

        protected new StandardConfiguration log;

        protected BaseObjectImplementation()
        {
            log = GetStandardConfiguration(Type, null);
            ProcessPausable = new ProcessPausable(this);
        }

        private static readonly Dictionary<string, StandardConfiguration> standardConfigurations = new Dictionary<string, StandardConfiguration>();

        /// <summary>
        /// The logging of an object, by kind and id.
        /// </summary>
        protected StandardConfiguration GetStandardConfiguration(string type, string id)
        {
            lock (standardConfigurations)
            {
                string key = type + "." + id;
                if (!standardConfigurations.TryGetValue(key, out StandardConfiguration standardConfiguration))
                    standardConfigurations.Add(key, standardConfiguration = new StandardConfiguration(key));
                return standardConfiguration;
            }
        }

        #endregion

        #region Process loop

        /// <summary>
        /// Process does its work only while true: from the creation of the PLC processing pipeline
        /// until the device implementation is destroyed.
        /// </summary>
        protected bool ProcessState { get; set; }

        protected bool initDone;
        protected bool readcfgOK;
        protected int ClientTimeoutCounter;

        protected ProcessPausable ProcessPausable { get; }

        protected readonly Mutex DeviceUpdate_id = new Mutex();
        protected readonly Mutex addIoEndpointMutex = new Mutex();
        protected readonly Mutex deviceInfosMutex = new Mutex();
        protected readonly Mutex deviceInfosClearDataMutex = new Mutex();
        protected readonly object ioPortLock = new object();
        protected bool about_to_lock;
        protected bool about_to_lock_clear_data;

        /// <summary>
        /// Read_Config asks for the configuration at most this often.
        /// </summary>
        private static readonly int ReadConfigIntervalInMs = 1000;
        private DateTime dateTimeReadConfig = DateTime.MinValue;

        /// <summary>
        /// Loads the catalogue the devices are built from.
        /// </summary>
        protected void InitVlc()
        {
            if (!PlvcBase.Init())
                log.LogConsoleError("Catalogue not loaded", null);
        }

        /// <summary>
        /// True once the device was identified, so its data are those of its type.
        /// </summary>
        protected bool ConfigurationReadable()
        {
            return GetDevices(d => d.Id == id).OfType<PlvcBase>().Any(d => d.BaseDevice != null);
        }

        /// <summary>
        /// Asks the devices to identify themselves, at most once per ReadConfigIntervalInMs.
        /// </summary>
        protected void Read_Config()
        {
            if ((DateTime.Now - dateTimeReadConfig).TotalMilliseconds < ReadConfigIntervalInMs)
                return;
            dateTimeReadConfig = DateTime.Now;
            GetDevices(d => d.Id == id).ForEach(d => d.Identify(sender ?? Id));
        }

        /// <summary>
        /// Copies what the devices know of their link into their data, as the screens read it.
        /// </summary>
        protected void DeviceUpdate(Func<IDevicePlvc, bool> predicate)
        {
            foreach (PlvcBase device in GetDevices(predicate).OfType<PlvcBase>())
            {
                DeviceData data = device.DeviceData;
                data.IdPlvc = device.Id;
                data.DeviceIndex = device.DeviceIndex;
                data.ConnectionType = device is IDeviceSerial ? "Serial" : device is IDeviceNetwork ? "Network" : device is IDeviceCanPeak ? "CAN" : null;
                data.BaudRate = (device as IDeviceSerial)?.BaudRate ?? (device as IDeviceCanPeak)?.BaudRate;
                data.IpAddress = (device as IDeviceNetwork)?.IpAddress;
                data.DeviceHandle = (device as IDeviceCanPeak)?.DeviceHandle;
                data.AccessLevel = AccessRightState.AccessRight;
            }
        }

        #endregion

        #region Device registry

        protected readonly List<IDevicePlvc> deviceInfos = new List<IDevicePlvc>();

        private List<IDevicePlvc> GetDevices(Func<IDevicePlvc, bool> predicate)
        {
            lock (deviceInfos)
                return deviceInfos.Where(predicate).ToList();
        }

        protected bool DeviceImplementationCreated(Func<IDevicePlvc, bool> predicate)
        {
            return GetDevices(predicate).Count > 0;
        }

        protected bool DeviceImplementationCreated(Func<IDevicePlvc, bool> predicate, Func<IDevicePlvc, bool> predicate2)
        {
            return GetDevices(d => predicate(d) && predicate2(d)).Count > 0;
        }

        /// <summary>
        /// The device classes that speak the protocol over the link of the configuration; the
        /// protocol and configuration are kept for the pipeline Start creates.
        /// </summary>
        protected List<Type> GetSupportedDevices(string type, string id, ConfigurationPlvc configuration)
        {
            if (type != null)
                IOProtocol = type;
            if (configuration != null)
            {
                this.configuration = configuration;
                this.id = configuration.Id ?? id;
            }
            Type link = this.configuration is ConfigurationPlvcSerial ? typeof(IDevicePlvcSerial)
                : this.configuration is ConfigurationPlvcNetwork ? typeof(IDevicePlvcNetwork)
                : this.configuration is ConfigurationPlvcCanPeak ? typeof(IDevicePlvcCanPeak)
                : null;
            if (link == null || !supportedDevices.TryGetValue(IOProtocol ?? "", out Type[] types))
                return new List<Type>();
            return types.Where(link.IsAssignableFrom).ToList();
        }

        private static readonly Dictionary<string, Type[]> supportedDevices = new Dictionary<string, Type[]>
        {
            { Key.ProtocolType.Aj71RequestPeriodic, new[] { typeof(PlvcAj71RequestPeriodicSerial), typeof(PlvcAj71RequestPeriodicNetwork), typeof(PlvcAj71RequestPeriodicCanPeak) } },
            { Key.ProtocolType.XModem, new[] { typeof(PlvcXModemSerial), typeof(PlvcXModemNetwork), typeof(PlvcXModemCanPeak) } },
            { Key.ProtocolType.BaseProtocol, new[] { typeof(PlvcBaseProtocolSerial), typeof(PlvcBaseProtocolNetwork), typeof(PlvcBaseProtocolCanPeak) } },
        };

        /// <summary>
        /// Stops the matching devices and forgets them.
        /// </summary>
        protected void DeviceImplementationDestroyed(Func<IDevicePlvc, bool> predicate)
        {
            List<IDevicePlvc> devices;
            lock (deviceInfos)
            {
                devices = deviceInfos.Where(predicate).ToList();
                devices.ForEach(d => deviceInfos.Remove(d));
            }
            foreach (IDevicePlvc device in devices)
            {
                ProcessDeviceImplementationDestroyed(device);
                device.Stop();
            }
            ProcessState = deviceInfos.Count > 0;
        }

        /// <summary>
        /// A new device implementation; the manager subscribes to it here.
        /// </summary>
        protected virtual void ProcessDeviceImplementationCreated(IDevicePlvc device)
        {
        }

        protected virtual void ProcessDeviceImplementationDestroyed(IDevicePlvc device)
        {
        }

        protected void ClearDeviceData(Func<IDevicePlvc, bool> predicate)
        {
            GetDevices(predicate).ForEach(d => d.DeviceDataClear());
        }

        /// <summary>
        /// Runs the action on the devices of this manager.
        /// </summary>
        protected void DeviceCall(Action<IDevicePlvc> action)
        {
            ClientTimeoutCounter = 0;
            GetDevices(d => d.Id == id).ForEach(action);
        }

        #endregion

        #region End point and pipelines

        private IoPort ioPort;

        protected IoPort GetIoPort()
        {
            return ioPort;
        }

        protected IoPipeline GetRxPipeline(string name)
        {
            return ioPort?.GetRxPipeline(name);
        }

        protected IoPipeline GetTxPipeline(string name)
        {
            return ioPort?.GetTxPipeline(name);
        }

        protected IoPipeline TryGetTxPipeline(string name)
        {
            try
            {
                return GetTxPipeline(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The end point of the configuration with its pipelines for the manager; Start needs it.
        /// </summary>
        protected void ConnectIoEndpoint()
        {
            addIoEndpointMutex.WaitOne();
            try
            {
                if (ioPort == null)
                    ioPort = new IoPort(configuration, "PLVC_MANAGER", DataIn);
            }
            finally
            {
                addIoEndpointMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Stops the link, forgets the end point and the device implementations, so that a
        /// ConnectIoEndpoint and Start make them anew.
        /// </summary>
        protected void DisconnectIoEndpoint()
        {
            Write(null, IOPipelineData.Create().CreateRequestStop("PLVC_MANAGER"));
            addIoEndpointMutex.WaitOne();
            try
            {
                RemoveIoEndpoint();
            }
            finally
            {
                addIoEndpointMutex.ReleaseMutex();
            }
            DeviceImplementationDestroyed(d => d.Id == id);
        }

        protected void RemoveIoEndpoint()
        {
            ioPort = null;
        }

        /// <summary>
        /// Creates the device implementation for the protocol and configuration, joins it to the
        /// pipelines of that name and starts it.
        /// </summary>
        protected void CreatePlcProcessingPipeline(string name)
        {
            Type type = GetSupportedDevices(null, id, configuration).FirstOrDefault();
            IoPipeline rx = GetRxPipeline(name);
            if (type == null || rx == null)
            {
                log.LogConsoleError($"No device for protocol {IOProtocol} and {configuration?.GetType().Name}", null);
                return;
            }
            var device = (IDevicePlvc)Activator.CreateInstance(type, configuration);
            device.DataInEvent += rx.Put;
            GetTxPipeline(name).Devices.Add(device);
            lock (deviceInfos)
                deviceInfos.Add(device);
            ProcessDeviceImplementationCreated(device);
            device.Start();
            // A new device is identified again before it is updated.
            readcfgOK = false;
            ProcessState = true;
            ClientTimeoutCounter = 0;
            if (!IsRunning)
                base.Start();
        }

        /// <summary>
        /// Hands what arrived on the rx pipeline to the manager's subscribers. Objects that come in
        /// meanwhile are announced again through dataIn, so a next round takes them.
        /// </summary>
        protected void ProcessIoObjects(string name, EventHandler dataIn)
        {
            IoPipeline rx = GetRxPipeline(name);
            if (rx == null)
                return;
            foreach (var item in rx.TakeAll())
                PublishDataInEvent(item.Item1, item.Item2);
            if (rx.Count > 0)
                dataIn(rx, EventArgs.Empty);
        }

        /// <summary>
        /// Passes a request on to the devices of this manager.
        /// </summary>
        protected void Write(PlcProcessingPipelineData data)
        {
            ClientTimeoutCounter = 0;
            if (data == null)
                return;
            foreach (IDevicePlvc device in GetDevices(d => d.Id == id))
            {
                switch (data.Request)
                {
                    case PlcProcessingPipelineData.RequestType.SetIdle: device.StopTerminal(); break;
                    case PlcProcessingPipelineData.RequestType.DataSetIdle: device.ResetHard(); break;
                    case PlcProcessingPipelineData.RequestType.IoProtocolMessage: device.ResetSoft(); break;
                    case PlcProcessingPipelineData.RequestType.SetCyclicUidOff: device.DisableCyclicDeviceIdentification(); break;
                    case PlcProcessingPipelineData.RequestType.SetCyclicUidOn: device.EnableCyclicDeviceIdentification(); break;
                    case PlcProcessingPipelineData.RequestType.DataQueryRepeat: device.ReadPeriodicStart(data.ParamNames, data.Speed); break;
                    case PlcProcessingPipelineData.RequestType.DataQueryOnlyOnce: device.ReadPeriodicStop(); break;
                    case PlcProcessingPipelineData.RequestType.PlcProgramDisable: device.DisablePlcProgramExecution(); break;
                    case PlcProcessingPipelineData.RequestType.PlcProgramEnable: device.EnablePlcProgramExecution(); break;
                    case PlcProcessingPipelineData.RequestType.SaveToEeprom: device.SaveToEeprom(); break;
                }
            }
        }

        /// <summary>
        /// Passes a request on to the end point side: Stop ends the links of the pipeline's
        /// devices.
        /// </summary>
        protected void Write(object sender, IOPipelineData data)
        {
            IoPipeline tx = GetTxPipeline(data.Pipeline);
            if (tx == null || data.Request != IOPipelineData.RequestType.Stop)
                return;
            tx.Devices.ForEach(d => d.Stop());
            tx.Devices.Clear();
        }

        protected void SetRxInversion(RxInversionEnum rxInversion)
        {
            if (ioPort != null)
                ioPort.RxInversion = rxInversion;
        }

        protected void SetTxInversion(TxInversionEnum txInversion)
        {
            if (ioPort != null)
                ioPort.TxInversion = txInversion;
        }

        #endregion

        #region What the screens ask the manager

        public AccessRightState AccessRightState { get; } = new AccessRightState();

        public PlvcDeviceConfiguration DeviceConfiguration { get; } = new PlvcDeviceConfiguration();

        /// <summary>
        /// The data of this manager's device; empty while there is none.
        /// </summary>
        public DeviceData DeviceData => GetDevices(d => d.Id == id).OfType<PlvcBase>().FirstOrDefault()?.DeviceData ?? emptyDeviceData;

        private readonly DeviceData emptyDeviceData = new DeviceData();

        /// <summary>
        /// True while the device runs on its link (end point, protocol and data processor).
        /// </summary>
        public bool IsConnected(string deviceid) => GetDevices(d => d.Id == deviceid).Any(d => d.Ready);

        public ConfigurationPlvc GetConfiguration(string deviceid)
        {
            return configuration;
        }

        /// <summary>
        /// The catalogue pins and parameters of the identified device and its extensions.
        /// </summary>
        public DeviceDescriptions GetDeviceDescriptions(string deviceid)
        {
            string[] names = GetDeviceNames(deviceid);
            return DeviceDescriptions.GetDeviceDescriptions(PlvcBase.DeviceDescriptions.Get().FindAll(d => names.Contains(d.DeviceName)));
        }

        public DeviceParameters GetDeviceParameter(string deviceid)
        {
            string[] names = GetDeviceNames(deviceid);
            return DeviceParameters.GetDeviceParameters(PlvcBase.DeviceParameters.Get().FindAll(p => names.Contains(p.DeviceName)));
        }

        /// <summary>
        /// The device's data, one datum per parameter.
        /// </summary>
        public IEnumerable<DeviceDatum> GetAllParameters(string deviceid)
        {
            return GetDevices(d => d.Id == deviceid).OfType<PlvcBase>().SelectMany(d => d.DeviceData).ToList();
        }

        /// <summary>
        /// Writes a parameter given as shown (text or number) to the device.
        /// </summary>
        public void SetParameter(string deviceid, string paramname, string value)
        {
            ClientTimeoutCounter = 0;
            GetDevices(d => d.Id == deviceid).ForEach(d => d.SetDeviceDatumValueComputed(paramname, value));
        }

        private string[] GetDeviceNames(string deviceid)
        {
            return GetDevices(d => d.Id == deviceid).OfType<PlvcBase>().SelectMany(d => d.DeviceData.DeviceNames).ToArray();
        }

        #endregion
    }

    /// <summary>
    /// The manager's end point: the configuration, and the rx and tx pipelines of one name.
    /// </summary>
    public class IoPort
    {
        private readonly IoPipeline rx;
        private readonly IoPipeline tx;

        public ConfigurationPlvc Configuration { get; }

        public RxInversionEnum RxInversion { get; set; }

        public TxInversionEnum TxInversion { get; set; }

        public IoPort(ConfigurationPlvc configuration, string name, EventHandler dataIn)
        {
            Configuration = configuration;
            rx = new IoPipeline(name, dataIn);
            tx = new IoPipeline(name, null);
        }

        public IoPipeline GetRxPipeline(string name) => rx.Name == name ? rx : null;

        public IoPipeline GetTxPipeline(string name) => tx.Name == name ? tx : null;

        public override string ToString() => Configuration?.ToString();
    }

    /// <summary>
    /// A named way between the manager and its devices: incoming objects wait here until the
    /// manager takes them (dataIn is told of each), and the devices the outgoing data go to.
    /// </summary>
    public class IoPipeline
    {
        private readonly Queue<Tuple<object, EventArgs>> queue = new Queue<Tuple<object, EventArgs>>();
        private readonly EventHandler dataIn;

        public string Name { get; }

        public List<IDevicePlvc> Devices { get; } = new List<IDevicePlvc>();

        public int Count
        {
            get
            {
                lock (queue)
                    return queue.Count;
            }
        }

        public IoPipeline(string name, EventHandler dataIn)
        {
            Name = name;
            this.dataIn = dataIn;
        }

        public void Put(object sender, EventArgs e)
        {
            lock (queue)
                queue.Enqueue(Tuple.Create(sender, e));
            dataIn?.Invoke(this, EventArgs.Empty);
        }

        public List<Tuple<object, EventArgs>> TakeAll()
        {
            lock (queue)
            {
                var list = queue.ToList();
                queue.Clear();
                return list;
            }
        }

        /// <summary>
        /// Drops what waits to go out to the devices.
        /// </summary>
        public void ClearDataOut()
        {
            Devices.ForEach(d => d.DataOutClear());
        }
    }

    /// <summary>
    /// A request to the PLC processing pipeline, for the devices of a protocol.
    /// </summary>
    public sealed class PlcProcessingPipelineData
    {
        public enum RequestType
        {
            None,
            SetIdle,
            DataSetIdle,
            IoProtocolMessage,
            SetCyclicUidOff,
            SetCyclicUidOn,
            DataQueryRepeat,
            DataQueryOnlyOnce,
            PlcProgramDisable,
            PlcProgramEnable,
            SaveToEeprom,
        }

        public string Protocol { get; }

        public RequestType Request { get; private set; }

        public List<string> ParamNames { get; private set; }

        public int? Speed { get; private set; }

        private PlcProcessingPipelineData(string protocol)
        {
            Protocol = protocol;
        }

        public static PlcProcessingPipelineData Create(string protocol) => new PlcProcessingPipelineData(protocol);

        private PlcProcessingPipelineData Set(RequestType request)
        {
            Request = request;
            return this;
        }

        /// <summary> Stop: the device goes idle. </summary>
        public PlcProcessingPipelineData CreateRequestSetIdle() => Set(RequestType.SetIdle);

        /// <summary> Hard reset: the controller's CPU restarts. </summary>
        public PlcProcessingPipelineData CreateRequestDataSetIdle() => Set(RequestType.DataSetIdle);

        /// <summary> Soft reset: the protocol restarts. </summary>
        public PlcProcessingPipelineData CreateIoProtocolMessage() => Set(RequestType.IoProtocolMessage);

        public PlcProcessingPipelineData CreateRequestSetCyclicUidOff() => Set(RequestType.SetCyclicUidOff);

        public PlcProcessingPipelineData CreateRequestSetCyclicUidOn() => Set(RequestType.SetCyclicUidOn);

        public PlcProcessingPipelineData CreateRequestDataQueryRepeat(List<string> paramnames = null, int? speed = null)
        {
            ParamNames = paramnames;
            Speed = speed;
            return Set(RequestType.DataQueryRepeat);
        }

        public PlcProcessingPipelineData CreateRequestDataQueryOnlyOnce() => Set(RequestType.DataQueryOnlyOnce);

        public PlcProcessingPipelineData CreateRequestDataPlcProgramDisable() => Set(RequestType.PlcProgramDisable);

        public PlcProcessingPipelineData CreateRequestDataPlcProgramEnable() => Set(RequestType.PlcProgramEnable);

        public PlcProcessingPipelineData CreateRequestSaveToEeprom() => Set(RequestType.SaveToEeprom);
    }

    /// <summary>
    /// A request to the end point side of a pipeline.
    /// </summary>
    public sealed class IOPipelineData
    {
        public enum RequestType
        {
            None,
            Stop,
        }

        public RequestType Request { get; private set; }

        public string Pipeline { get; private set; }

        public static IOPipelineData Create() => new IOPipelineData();

        public IOPipelineData CreateRequestStop(string pipeline)
        {
            Request = RequestType.Stop;
            Pipeline = pipeline;
            return this;
        }
    }

    public enum RxInversionEnum
    {
        Off,
        On,
    }

    public enum TxInversionEnum
    {
        Off,
        On,
    }

    /// <summary>
    /// What a callback of the manager gets: the device and who asked.
    /// </summary>
    public class EHDATA : EventArgs
    {
        public string Deviceid { get; set; }

        public string Idsender { get; set; }
    }

    /// <summary>
    /// The access right of the user, as the screens apply it.
    /// </summary>
    public class AccessRightState
    {
        public ulong AccessRight => AccessLevel.Get() ?? 0;
    }

    /// <summary>
    /// The device types of the catalogue for a device.
    /// </summary>
    public class PlvcDeviceConfiguration
    {
        public Parameters.Devices GetDevType(string deviceid) => PlvcBase.Devices;
    }

    /// <summary>
    /// The wait of the worker between two timeout checks.
    /// </summary>
    public class ProcessPausable
    {
        private readonly LANRITRO.IO.BaseObjectImplementation owner;

        public ProcessPausable(LANRITRO.IO.BaseObjectImplementation owner)
        {
            this.owner = owner;
        }

        public int getSleepTimeout() => owner.ProcessInterval;
    }

    /// <summary>
    /// What an end point tells of itself: named values such as "AR" (the data rate).
    /// </summary>
    public class IOInfoStream
    {
        public Dictionary<string, string> Params { get; set; } = new Dictionary<string, string>();

        public string Readparam(string name) => Params.TryGetValue(name, out string value) ? value : null;
    }

    public static class JSON
    {
        public static T ToObject<T>(string json) => JsonSerializer.Deserialize<T>(json);
    }

    public interface ILoggingConsoleInformation
    {
        void LogConsoleInformation(string message);
    }

    public interface IFunctionLoggingConsoleDebug
    {
        void LogConsoleDebug(string function, Tuple<string, object>[] tuples);
    }

    public interface IFunctionLoggingConsoleInformation
    {
        void LogConsoleInformation(string function, Tuple<string, object>[] tuples);
    }

    public interface IFunctionLoggingConsoleWarning
    {
        void LogConsoleWarning(string function, Tuple<string, object>[] tuples);
    }

    public interface IFunctionLoggingConsoleError
    {
        void LogConsoleError(string function, Tuple<string, object>[] tuples);
    }

    /// <summary>
    /// The logging of one object: a log4net logger named after it, each line with its named
    /// values.
    /// </summary>
    public class StandardConfiguration : ILoggingConsoleInformation, IFunctionLoggingConsoleDebug, IFunctionLoggingConsoleInformation, IFunctionLoggingConsoleWarning, IFunctionLoggingConsoleError
    {
        private readonly ILog log;

        public StandardConfiguration(string name)
        {
            log = LogManager.GetLogger(typeof(StandardConfiguration).Assembly, name);
        }

        private static string Format(string function, Tuple<string, object>[] tuples)
        {
            return tuples == null ? function : function + " " + string.Join(", ", tuples.Where(t => t != null).Select(t => t.Item1 + "=" + t.Item2));
        }

        public void LogConsoleInformation(string message) => log.Info(message);

        public void LogConsoleDebug(string function, Tuple<string, object>[] tuples) => log.Debug(Format(function, tuples));

        public void LogConsoleInformation(string function, Tuple<string, object>[] tuples) => log.Info(Format(function, tuples));

        public void LogConsoleWarning(string function, Tuple<string, object>[] tuples) => log.Warn(Format(function, tuples));

        public void LogConsoleError(string function, Tuple<string, object>[] tuples) => log.Error(Format(function, tuples));
    }
}
