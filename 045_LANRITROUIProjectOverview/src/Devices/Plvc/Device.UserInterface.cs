using System;
using System.Collections.Generic;
using System.Xml.Linq;
using LANRITRO.ConfigurationData;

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
        private readonly Dictionary<string, string> mappings_DeviceParamGroup_UserInterfaceType = new Dictionary<string, string>()
        {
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
        /// Constructor for device
        /// </summary>
        public Device()
        {
            // InitializeComponent is generated from Device.xaml and must run before any element
            // defined there is used.
            InitializeComponent();
            // The device's screens, one leaf each.
            Items.Add(new UI.Terminal());
            Items.Add(new UI.Scope());
            Items.Add(new UI.Watch());
            Items.Add(new UI.BatchProcessor());
            Items.Add(new UI.TransmitBinary());
        }

        /// <summary>
        /// Always reports success. The argument is not inspected.
        /// </summary>
        public override bool Init(object o)
        {
            return true;
        }

        /// <summary>
        /// The base and extension change hooks are overridden with empty bodies, so changing
        /// BaseDevice or an extension slot triggers no extra work in this class.
        /// </summary>
        protected override void OnBaseDeviceChangedHandler() { }
        protected override void OnExtension1ChangedHandler()  { }
        protected override void OnExtension2ChangedHandler() { }
        protected override void OnExtension3ChangedHandler()  { }

        protected override void EventHandler_DeviceIdentified(object sender, EventArgs e)
        {
        }

        protected override void ProcessAccessLevelChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns null, not an empty dictionary, so callers must check for null before reading
        /// entries.
        /// </summary>
        public override Dictionary<string, object> GetParameter()
        {
            return null;
        }

        /// <summary>
        /// Accepts the base module name and the names for the three extension slots. It always
        /// returns true, whatever the arguments are.
        /// </summary>
        private bool ProcessDeviceParts(string basedevice, string extension1, string extension2, string extension3)
        {
            return true;
        }

        private LANRITRO.Devices.Plvc.Parameters.Devices GetDevices()
        {
            return null;
        }

        private void ProcessDeviceNoDevicePart(LANRITRO.Devices.Plvc.Parameters.Devices devices, string deviceName)
        {
        }

        /// <summary>
        /// Returns null, so callers writing project XML must handle a missing element.
        /// </summary>
        public override XElement ToXElement()
        {
            return null;
        }

        protected override void ProcessUpdateEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both static helpers return null rather than an empty list.
        /// </summary>
        private static List<string> GetParamGroupsWithoutDedicatedElements()
        {
            return null;
        }

        private static List<ParameterBase> GetTreeViewItemsPlvcCustomUserInterface(List<Datum> data)
        {
            return null;
        }
    }
}
