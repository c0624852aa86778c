using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Xml.Linq;
using LANRITRO.Base;
using LANRITRO.Extensions;
using LANRITRO.Configuration;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Configuration;
using LANRITRO.IO.Can.Peak.PcanUsb;
using LANRITRO.IO.Network;
using LANRITRO.IO.Serial;
using LANRITRO.UI.Plvc.PinAssignments;
using Helper = LANRITRO.IO.Can.Peak.PcanUsb.Helper;

namespace LANRITRO.UI.ProjectOverview.Devices.Plvc
{
    /// <summary>
    /// Interaction logic for Device.xaml
    /// </summary>
    public partial class Device : DeviceBase
    {
        /// <summary>
        /// Maps each device parameter group name to the user-interface type that displays it. Keys
        /// must match group names exactly, including spaces and case. A null value means the group
        /// has no dedicated element, as for every extension module type and "Not Configured".
        /// </summary>
        private static readonly Dictionary<string, string> mappings_DeviceParamGroup_UserInterfaceType = new Dictionary<string, string>()
        {
            // The groups of the catalogue (LANRITRO.Devices.Plvc) whose screens are those of the module types below
            { "CommunicationViaCAN",   "CommunicationSettings"    },
            { "DigitalInput",          "PlvcInputModule"      },
            { "DigitalPWMOutput",      "PlvcOutputModule"     },
            { "AnalogInput",           "PlvcAnalogInputModule"},
            { "PropValve",             "PlvcAnalogOutputModule"},

            // PLVC Communication
            { "PlvcCommunication",     "CommunicationSettings"    },

            // Mainboard 
            { "Digital In 24*DC-8ms",  "PlvcInputModule"      },
            { "Digital In 24*DC-3ms",  "PlvcInputModule"      },
            { "Digital In 24*DC-1ms",  "PlvcInputModule"      },
            { "Digital In LampTest",   "PlvcInputModule"      },
            { "Digital Out 28*DC",     "PlvcOutputModule"     },
            { "Digital Out 14*DC",     "PlvcOutputModule"     },
            { "Digital Out 24*DC",     "PlvcOutputModule"     },
            { "Digital Out 16*DC",     "PlvcOutputModule"     },
            { "Digital Out 12*DC",     "PlvcOutputModule"     },
            { "Analog In 20mA 8*16Bit","PlvcAnalogInputModule"},
            { "Analog In UI 8*16Bit",  "PlvcAnalogInputModule"},
            { "Analog Out 0.10V",      "PlvcAnalogOutputModule"},
            { "Analog Out 0.20mA",     "PlvcAnalogOutputModule"},

            // Extension            
            { "Not Configured",        null},
            { "Digital Extension In 24*DC-8ms", null},
            { "Digital Extension In 24*DC-3ms", null},
            { "Digital Extension In 14*AC", null},
            { "Digital Extension In 7+7 */AC", null},
            { "Digital Extension In 7+6+1 */AC", null},
            { "Digital Extension LampTest", null},
            { "Digital Extension Out 28*DC", null},
            { "Digital Extension Out 14*DC", null},
            { "Analog Extension In 20mA 8*16Bit", null},
            { "Analog Extension In UI 8*16Bit", null},
      
        };

        /// <summary>
        /// The Type of the entries of the device's data that the user interface designer
        /// (LANRITRO.PlugIn.UiCustomDesigner) writes for each custom user interface; its leaf asks for
        /// a screen of that key.
        /// </summary>
        private const string UserInterfacePlvcCustom = "UserInterfacePlvcCustom";

        /// <summary>
        /// Constructor for device: the item opens the device information; the screens of the
        /// device are its leaves, the parameter groups follow once its parts are known.
        /// </summary>
        public Device()
        {
            // InitializeComponent is generated from Device.xaml and must run before any element
            // defined there is used.
            InitializeComponent();
            UserInterfaceType = LANRITRO.UI.Key.PlvcDeviceInfo;
            // The device's screens, one leaf each.
            Items.Add(new UI.Terminal());
            Items.Add(new UI.Scope());
            Items.Add(new UI.Watch());
            Items.Add(new UI.BatchProcessor());
            Items.Add(new UI.TransmitBinary());
        }

        /// <summary>
        /// The device takes its configuration: its leaves are those of its parts as configured,
        /// and its PLVC is started.
        /// </summary>
        public override bool Init(object o)
        {
            base.Init(o);
            RefreshLeaves();
            StartPlvc();
            return true;
        }

        /// <summary>
        /// A change of the base device or of an extension gives the device the leaves of its
        /// parts.
        /// </summary>
        protected override void OnBaseDeviceChangedHandler() { RefreshLeaves(); }
        protected override void OnExtension1ChangedHandler()  { RefreshLeaves(); }
        protected override void OnExtension2ChangedHandler() { RefreshLeaves(); }
        protected override void OnExtension3ChangedHandler()  { RefreshLeaves(); }

        /// <summary>
        /// The PLVC manager identified this device: its parts (base device and extensions) as the
        /// device reports them become the device's.
        /// </summary>
        protected override void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
            base.EventHandler_DeviceIdentified(sender, e);
            DeviceData data = PlvcManager.Of(DeviceId).DeviceData;
            if (UniqueIndex == null || data.IdPlvc != UniqueIndex)
                return;
            string[] parts = new[] { PlvcParameter.BaseDevice, PlvcParameter.Extension1, PlvcParameter.Extension2, PlvcParameter.Extension3 }
                .Select(p => data.Get(p.GetDescription())?.ValueComputed?.ToString() ?? "").ToArray();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Extension1 != parts[1]) Extension1 = parts[1];
                if (Extension2 != parts[2]) Extension2 = parts[2];
                if (Extension3 != parts[3]) Extension3 = parts[3];
                if (BaseDevice != parts[0]) BaseDevice = parts[0];
            }));
        }

        /// <summary>
        /// The leaves follow what the access level shows.
        /// </summary>
        protected override void ProcessAccessLevelChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(RefreshLeaves));
        }

        /// <summary>
        /// What the device information takes: the device's id and the PLVC manager.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            return base.GetParameter();
        }

        /// <summary>
        /// Gives the device one leaf per parameter group of its parts (the base module and the
        /// extension modules) that the access level shows, and one per custom user interface of
        /// its data. False, with no change, when no base device is given.
        /// </summary>
        private bool ProcessDeviceParts(string basedevice, string extension1, string extension2, string extension3)
        {
            if (string.IsNullOrWhiteSpace(basedevice))
                return false;
            LANRITRO.Devices.Plvc.Parameters.Devices devices = GetDevices();
            foreach (ParameterBase leaf in Children.OfType<ParameterBase>().ToList())
                RemoveChild(leaf);
            foreach (string part in new[] { basedevice, extension1, extension2, extension3 }.Where(p => !string.IsNullOrWhiteSpace(p)))
                ProcessDeviceNoDevicePart(devices, part);
            foreach (ParameterBase leaf in GetTreeViewItemsPlvcCustomUserInterface(DeviceConfiguration))
                AddChild(leaf);
            foreach (UI.Scope scope in Children.OfType<UI.Scope>())
                scope.RefreshParameters();
            return true;
        }

        /// <summary>
        /// The leaves of the device's parts as configured, else those of the device's name.
        /// </summary>
        private void RefreshLeaves()
        {
            if (!ProcessDeviceParts(BaseDevice, Extension1, Extension2, Extension3))
                ProcessDeviceParts(DeviceName, null, null, null);
        }

        /// <summary>
        /// The catalogue's devices (LANRITRO.Devices.Plvc), loaded once.
        /// </summary>
        private LANRITRO.Devices.Plvc.Parameters.Devices GetDevices()
        {
            PlvcBase.Init();
            return PlvcManager.Of(DeviceId).DeviceConfiguration.GetDevType(DeviceId);
        }

        /// <summary>
        /// Adds the leaves of one part of the device (a device of the catalogue): a leaf per
        /// parameter group the access level shows, which opens the group's screen of the mapping;
        /// a group without a dedicated element holds a leaf per pin assignment instead, which opens
        /// the generic screen of the pin assignment. A group already shown for another part is not
        /// added again. A name the catalogue does not hold adds nothing.
        /// </summary>
        private void ProcessDeviceNoDevicePart(LANRITRO.Devices.Plvc.Parameters.Devices devices, string deviceName)
        {
            LANRITRO.Devices.Plvc.Parameters.Device device = devices?.GetDevice(deviceName);
            if (device == null)
                return;
            ulong accessLevel = AccessLevel.Get() ?? 0;
            List<string> withoutDedicatedElements = GetParamGroupsWithoutDedicatedElements();
            foreach (string paramGroup in device.GetParamGroupNamesVisibleWithVisibleParameters(accessLevel))
            {
                if (Children.OfType<ParameterBase>().Any(p => p.ParamGroup == paramGroup))
                    continue;
                mappings_DeviceParamGroup_UserInterfaceType.TryGetValue(paramGroup, out string userInterfaceType);
                var leaf = new ParameterBase { ParamGroup = paramGroup, UserInterfaceType = userInterfaceType };
                if (withoutDedicatedElements.Contains(paramGroup))
                    foreach (string pinAssignment in device.GetDeviceParametersVisible(accessLevel).Where(p => p.ParamGroup == paramGroup).Select(p => p.PinAssignment).Distinct())
                        leaf.Items.Add(new PinAssignmentImpl { ParamGroup = paramGroup, PinAssignment = pinAssignment, UserInterfaceType = LANRITRO.UI.Key.PlvcPinAssignmentImpl });
                AddChild(leaf);
            }
        }

        /// <summary>
        /// The device's configuration as XML: one Datum element per value.
        /// </summary>
        public override XElement ToXElement()
        {
            return DeviceConfiguration.ToXElement(nameof(Device));
        }

        /// <summary>
        /// The device information tells the name the user gives the device (UpdateDeviceName):
        /// the device keeps it and shows it.
        /// </summary>
        protected override void ProcessUpdateEvent(object sender, EventArgs e)
        {
            var dict = (e as ObjectEventArgs)?.Object as Dictionary<string, object>;
            if (UniqueIndex == null || !ProcessEvent_CheckParameter(dict) || !dict.TryGetValue(LANRITRO.Base.Key.Command, out object command)
                || !Equals(command, LANRITRO.UI.Key.Command.UpdateDeviceName) || !dict.TryGetValue(LANRITRO.UI.Key.Command.UpdateDeviceName, out object value) || !(value is string name))
                return;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DeviceConfiguration.Set(cLANRITRO_Devices, cName, name);
                DeviceName = name;
                PropertyChanged();
            }));
        }

        /// <summary>
        /// The connection the menu gave is the PLVC's from now on.
        /// </summary>
        protected override void ProcessConnectionChanged()
        {
            StartPlvc();
        }

        /// <summary>
        /// The groups of the catalogue with no dedicated element (none or null in the mapping),
        /// and the mapping's names that have none.
        /// </summary>
        private static List<string> GetParamGroupsWithoutDedicatedElements()
        {
            PlvcBase.Init();
            return mappings_DeviceParamGroup_UserInterfaceType.Where(p => p.Value == null).Select(p => p.Key)
                .Concat((PlvcBase.DeviceParamGroups?.GetDistinctNames() ?? new List<string>()).Where(g => !mappings_DeviceParamGroup_UserInterfaceType.ContainsKey(g)))
                .ToList();
        }

        /// <summary>
        /// A leaf per custom user interface of the data (its id as the group, so the leaf is
        /// named by the data's DisplayName of it).
        /// </summary>
        private static List<ParameterBase> GetTreeViewItemsPlvcCustomUserInterface(List<Datum> data)
        {
            return data.Where(p => p.Type == LANRITRO.Base.Key.Type && p.Value == UserInterfacePlvcCustom)
                .Select(p => new ParameterBase { ParamGroup = p.Id, UserInterfaceType = UserInterfacePlvcCustom })
                .ToList();
        }

        /// <summary>
        /// Starts the device's PLVC (DeviceHelper.StartPlvc), which tells this device when it is
        /// identified.
        /// </summary>
        private void StartPlvc()
        {
            DeviceHelper.StartPlvc(DeviceId, DeviceConfiguration, EventHandler_DeviceIdentified);
        }
    }

    public static partial class DeviceHelper
    {
        /// <summary>
        /// The PLVC's link as the device's configuration names it: a serial port with its baud
        /// rate, a network address ("address" or "address:port"), or a PCAN-USB adapter (the one
        /// configured, else the first found) with the baud rate in kBit/s; on CAN and the network
        /// the device index is the controller's on the bus. Null while the port or address is not
        /// given, or for another link.
        /// </summary>
        public static ConfigurationPlvc GetConfiguration(string deviceId, Data device)
        {
            string Value(string name) => device.Find(p => p.Id == name)?.Value;
            string portName = Value("PortName"), ipAddress = Value("IpAddress");
            int? baudRate = GetValue<int?>(Value("ConnectionBaudrate"));
            byte? deviceIndex = GetValue<byte?>(Value("DeviceIndex")), deviceHandle = GetValue<byte?>(Value("DeviceHandle"));
            ConfigurationPlvc configuration;
            switch (Value(TreeViewItemDeviceBase.cConnectionType))
            {
                case "Serial" when !string.IsNullOrEmpty(portName):
                    configuration = new ConfigurationPlvcSerial
                    {
                        ConfigurationSerial = new ConfigurationSerial { PortName = portName, BaudRate = baudRate ?? 115200, DataBits = 8, Parity = Parity.None, StopBits = StopBits.One, Handshake = Handshake.None },
                    };
                    break;
                case "Network" when !string.IsNullOrEmpty(ipAddress):
                    string[] address = ipAddress.Split(':');
                    configuration = new ConfigurationPlvcNetwork
                    {
                        ConfigurationNetwork = new ConfigurationNetwork { IPAddress = address[0], Port = address.Length > 1 && ushort.TryParse(address[1], out ushort port) ? port : (ushort)0 },
                        PlvcIndex = deviceIndex ?? 0,
                    };
                    break;
                case "CAN":
                case "USB":
                    configuration = new ConfigurationPlvcCanPeak
                    {
                        ConfigurationPcanUsb = new ConfigurationPcanUsb { ClientName = deviceId, DeviceHandle = deviceHandle ?? Helper.GetHardwareHandles()?.FirstOrDefault() ?? (byte)0, BaudRate = Helper.GetBaudRatePeak((baudRate ?? 1000) * 1000) },
                        PlvcIndex = deviceIndex ?? 0,
                    };
                    break;
                default:
                    return null;
            }
            configuration.Id = deviceId;
            return configuration;
        }

        /// <summary>
        /// Starts the PLVC of the device's configuration through its PLVC manager (anew, when it
        /// ran on another link), which tells the handler when it is identified.
        /// </summary>
        public static void StartPlvc(string deviceId, Data device, EventHandler identified)
        {
            ConfigurationPlvc configuration = GetConfiguration(deviceId, device);
            if (configuration == null)
                return;
            PlvcManager manager = PlvcManager.Of(deviceId);
            manager.DeviceIdentified -= identified;
            manager.DeviceIdentified += identified;
            manager.DisconnectFromIoEndpoint(deviceId);
            manager.GetId(deviceId, LANRITRO.Devices.Plvc.Key.ProtocolType.Aj71RequestPeriodic, configuration, null);
            manager.ConnectToIoEndpoint(deviceId);
            manager.Start(deviceId, deviceId);
        }
    }
}
