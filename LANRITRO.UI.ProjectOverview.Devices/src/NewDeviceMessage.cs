using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRITRO.Base;
using LANRITRO.ConfigurationData;
using LANRITRO.Devices.Plvc;
using LANRITRO.Devices.Plvc.Parameters;

namespace LANRITRO.UI.ProjectOverview.Devices
{
    /// <summary>
    /// The configuration of the device that the connection wizard (LANRITRO.UI) asks for with its message
    /// "project id,newdevice_ok,textok=…,type=…,hardware=th|can,connection=…,baudrate=…[,deviceindex=…]":
    /// the project id names the kind of device (plvc_object) and its number (plvc_oid), type the
    /// catalogue's base device, hardware the link (th: serial, can: CAN).
    /// </summary>
    public static class NewDeviceMessage
    {
        private const string Ok = "newdevice_ok";

        /// <summary>
        /// The event of the message last configured (Configure).
        /// </summary>
        private static EventArgs configured;

        /// <summary>
        /// Every devices node hears the message, in the same event (the UI manager's
        /// NewDeviceAdded): the first to ask has the device configured (GetData) and gets its
        /// data, to give it its item; the others, and any other event, get null.
        /// </summary>
        public static Data Configure(EventArgs e, ConfigurationIo configuration)
        {
            if (!((e as ObjectEventArgs)?.Object is string message) || ReferenceEquals(Interlocked.Exchange(ref configured, e), e) || !(GetData(message, configuration) is Data data))
                return null;
            configuration[data[TreeViewItemDeviceBase.cFilter].Value] = data;
            return data;
        }

        /// <summary>
        /// The device's data (one Datum per value: id, type, name, link, port, IP address, baud
        /// rate, index, adapter, base device and extensions, as the device items read them, of the
        /// type a project's device (LANRITRO.Projects) has them, so a project saves them); its id is the
        /// kind and the first number from plvc_oid on that no configured device has, e.g. "plvc_001".
        /// Null for any other message (a cancel).
        /// </summary>
        public static Data GetData(string message, ConfigurationIo configuration)
        {
            string[] fields = message?.Split(',');
            if (fields == null || fields.Length < 2 || fields[1] != Ok)
                return null;
            Dictionary<string, string> values = fields.Skip(2).Concat(fields[0].Split('&'))
                .Select(f => f.Split(new[] { '=' }, 2)).Where(f => f.Length == 2)
                .GroupBy(f => f[0]).ToDictionary(g => g.Key, g => g.First()[1]);

            string kind = values.TryGetValue("plvc_object", out string o) ? o : "plvc";
            int number = values.TryGetValue("plvc_oid", out string oid) && int.TryParse(oid, out int n) ? n : 1;
            string id;
            while (configuration[id = $"{kind}_{number:000}"].Count > 0)
                number++;

            values.TryGetValue("type", out string type);
            PlvcBase.Init();
            string deviceName = int.TryParse(type, out int value) ? PlvcBase.DeviceTypes?.GetByGroupAndValue(DeviceTypes.GroupIdBaseDevice, value)?.Name ?? type : type;
            values.TryGetValue("hardware", out string hardware);

            var data = new Data();
            void Add(string datumId, string datumValue, string type = TreeViewItemDeviceBase.cLANRITRO_Devices) => data.Add(type, datumId, datumValue ?? "");
            Add(TreeViewItemDeviceBase.cFilter, id);
            Add(TreeViewItemDeviceBase.cKeyType, kind);
            Add(TreeViewItemDeviceBase.cName, deviceName);
            Add(TreeViewItemDeviceBase.cConnectionType, hardware == "th" ? "Serial" : hardware == "can" ? "CAN" : null, "ConnectionData");
            Add("PortName", null, "ConnectionData");
            Add("IpAddress", null, "ConnectionData");
            Add("ConnectionBaudrate", values.TryGetValue("baudrate", out string baudRate) ? baudRate : null, "ConnectionData");
            Add("DeviceIndex", values.TryGetValue("deviceindex", out string deviceIndex) ? deviceIndex : null, "AddressData");
            Add("DeviceHandle", null, "AddressData");
            Add(LANRITRO.Devices.Key.DevicePart.BaseDevice, deviceName);
            Add(LANRITRO.Devices.Key.DevicePart.Extension1, null);
            Add(LANRITRO.Devices.Key.DevicePart.Extension2, null);
            Add(LANRITRO.Devices.Key.DevicePart.Extension3, null);
            return data;
        }
    }
}
