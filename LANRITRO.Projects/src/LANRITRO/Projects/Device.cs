/*
 * Represents one device as a flat Data collection of Datum entries keyed by Type and Id, with
 * read-only properties that look up the first matching entry. ToXElement writes the DeviceData and
 * ConnectionData entries as attributes of a Device element and writes every other Type as a child
 * element of Item entries; FromXElement reads that shape back. Before writing, ToXElement adds any
 * missing AddressData entries to the Data it writes, so calling it changes that collection.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using LANRITRO.ConfigurationData;

namespace LANRITRO.Projects
{
    [DebuggerDisplay("({DeviceType}) ({BaseDevice}-{Extension1}-{Extension2}-{Extension3}) ({ConnectionType}-{ConnectionBaudrate}-IP({IpAddress})-PortName({PortName})-DeviceIndex({DeviceIndex})-DeviceHandle({DeviceHandle}))")]
    public class Device
    {
        /// <summary>
        /// Each property scans Data on every read and takes the first entry with the given Type and
        /// Id; a missing entry or a null Value gives an empty string.
        /// </summary>
        public string DeviceId => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "DeviceId")?.Value ?? "";
        public string DeviceName => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "DeviceName")?.Value ?? "";
        public string DeviceType => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "DeviceType")?.Value ?? "";
        public string BaseDevice => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "BaseDevice")?.Value ?? "";
        public string Extension1 => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "Extension1")?.Value ?? "";
        public string Extension2 => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "Extension2")?.Value ?? "";
        public string Extension3 => Data.FirstOrDefault(k => k.Type == "DeviceData" && k.Id == "Extension3")?.Value ?? "";

        public string ConnectionType => Data.FirstOrDefault(k => k.Type == "ConnectionData" && k.Id == "ConnectionType")?.Value ?? "";
        public string PortName => Data.FirstOrDefault(k => k.Type == "ConnectionData" && k.Id == "PortName")?.Value ?? "";
        public string IpAddress => Data.FirstOrDefault(k => k.Type == "ConnectionData" && k.Id == "IpAddress")?.Value ?? "";
        /// <summary>
        /// The numeric properties give null when the entry is missing or does not parse, so "9600"
        /// gives 9600 and "abc" gives null; the byte ones below also give null outside 0 to 255, so
        /// "300" reads as null.
        /// </summary>
        public int? ConnectionBaudrate => int.TryParse(Data.FirstOrDefault(k => k.Type == "ConnectionData" && k.Id == "ConnectionBaudrate")?.Value, out int cbr) ? cbr : null as int?;
        public byte? DeviceIndex => byte.TryParse(Data.FirstOrDefault(k => k.Type == "AddressData" && k.Id == "DeviceIndex")?.Value, out byte di) ? di : null as byte?;
        public byte? DeviceHandle => byte.TryParse(Data.FirstOrDefault(k => k.Type == "AddressData" && k.Id == "DeviceHandle")?.Value, out byte dh) ? dh : null as byte?;

        /// <summary>
        /// Holds every entry of the device; the properties above and both XML methods all work on
        /// it.
        /// </summary>
        public readonly Data Data = new Data();

        public XElement ToXElement()
        {
            return ToXElement(Data);
        }

        /// <summary>
        /// The device as ToXElement writes it: its attributes and port, and the items of its groups
        /// (an item without id, such as the device error, is left out).
        /// </summary>
        public static Device FromXElement(XElement element)
        {
            var device = new Device();
            // Maps each XML attribute name to the Type and Id it fills; the names match those
            // ToXElement writes, including the casing of "Devicetype".
            var attributes = new[] { ("id", "DeviceData", "DeviceId"), ("devicename", "DeviceData", "DeviceName"), ("Devicetype", "DeviceData", "DeviceType"),
                ("BaseDevice", "DeviceData", "BaseDevice"), ("Extension1", "DeviceData", "Extension1"), ("Extension2", "DeviceData", "Extension2"), ("Extension3", "DeviceData", "Extension3"),
                ("PortName", "ConnectionData", "PortName"), ("Baudrate", "ConnectionData", "ConnectionBaudrate"), ("IpDuino", "ConnectionData", "IpAddress") };
            // An absent attribute leaves no entry, so the matching property reads as empty or
            // null.
            foreach (var (name, type, id) in attributes)
                if (element.Attribute(name) is XAttribute attribute)
                    device.Data.Set(type, id, attribute.Value);
            // The connection type comes from the Value attribute of a Port child, not from an
            // attribute of the device.
            if (element.Element("Port")?.Attribute("Value") is XAttribute port)
                device.Data.Set("ConnectionData", "ConnectionType", port.Value);
            // Items are taken from under every child element, whatever its name; the item's type
            // attribute, not the child's name, gives the Datum its Type, and status goes into the
            // field that ToXElement writes from Meta.
            foreach (var item in element.Elements().Elements("Item").Where(k => k.Attribute("id") != null))
                device.Data.Add(new Datum((string)item.Attribute("type"), (string)item.Attribute("id"), (string)item.Attribute("value"), (string)item.Attribute("status")));
            return device;
        }

        private XElement ToXElement(Data data)
        {
            var element = new XElement("Device");

            // These three AddressData entries are added only when absent. DeviceIndex and
            // DeviceHandle are rebuilt from their parsed values, so a missing or unparsable one is
            // stored with a null Value; IpAddress copies the ConnectionData address into the
            // AddressData group, where it is written as an Item.
            if (!data.Any(k => k.Type == "AddressData" && k.Id == "DeviceIndex"))
                data.Add(new Datum("AddressData", "DeviceIndex", DeviceIndex?.ToString()));
            if (!data.Any(k => k.Type == "AddressData" && k.Id == "DeviceHandle"))
                data.Add(new Datum("AddressData", "DeviceHandle", DeviceHandle?.ToString()));
            if (!data.Any(k => k.Type == "AddressData" && k.Id == "IpAddress"))
                data.Add(new Datum("AddressData", "IpAddress", IpAddress));

            // The properties give "" rather than null, so each of these attributes is always
            // written, empty when its entry is missing.
            element.SetAttributeValue("id", DeviceId);
            element.SetAttributeValue("devicename", DeviceName);
            element.SetAttributeValue("Devicetype", DeviceType);
            element.SetAttributeValue("BaseDevice", BaseDevice);
            element.SetAttributeValue("Extension1", Extension1);
            element.SetAttributeValue("Extension2", Extension2);
            element.SetAttributeValue("Extension3", Extension3);
            // ConnectionType is never null here, so every device gets a Port element, with an
            // empty Value when no type is set.
            if (ConnectionType != null)
                element.Add(new XElement("Port", new XAttribute("Value", ConnectionType)));
            if (ConnectionType == "Serial")
            {
                element.SetAttributeValue("BaseDevice", BaseDevice);
                element.SetAttributeValue("PortName", PortName);
            }
            // The baud rate goes with every link that has one (a CAN PLVC's as the wizard gives it).
            element.SetAttributeValue("Baudrate", ConnectionBaudrate);
            if (ConnectionType == "LAN")
            {
                element.SetAttributeValue("IpDuino", IpAddress);
            }

            // GroupBy keeps the order in which each Type first appears, and items keep their order
            // within a group.
            foreach (var group in data.GroupBy(k => k.Type))
            {
                if (group.Key == "DeviceData")
                    continue;

                if (group.Key == "ConnectionData")
                    continue;

                var sub = new XElement(group.Key);
                var order = 1;
                foreach (var item in group)
                {
                    // The flags are substring tests on Meta, which may hold several words joined
                    // by "|", such as "ref|onchange".
                    var read = Convert.ToBoolean((item.Meta ?? "").Contains("read"));
                    var write = Convert.ToBoolean((item.Meta ?? "").Contains("write"));
                    var reference = Convert.ToBoolean((item.Meta ?? "").Contains("ref"));
                    var onchange = Convert.ToBoolean((item.Meta ?? "").Contains("onchange"));
                    var dCnable = Convert.ToBoolean((item.Meta ?? "").Contains("dpenable"));
                    var child = new XElement("Item");

                    // Writes the attribute only when the predicate holds and the text is neither
                    // null nor empty, so an item with an empty Value gets no value attribute.
                    void SetAttribute(Func<Datum, bool> predicate, Func<Datum, string> value, String name)
                    {
                        if (predicate(item))
                        {
                            var text = value(item);
                            if (text != null)
                                if (text.Any())
                                    child.SetAttributeValue(name, text);
                        }
                    }

                    SetAttribute(k => true, v => v.Id, "id");
                    SetAttribute(k => true, v => v.Value, "value");
                    SetAttribute(k => true, v => v.Type, "type");
                    SetAttribute(k => true, v => v.Meta, "status");
                    // The value function runs only for items with "read", so order counts read
                    // items alone and restarts at 1 in each group: for items A (read), B and C
                    // (read), A gets pos 1, B gets none and C gets pos 2.
                    SetAttribute(k => read, v => order++.ToString(), "pos");

                    SetAttribute(k => write, v => "received", "TelegramInformation");
                    SetAttribute(k => write, v => $"1", "Register");

                    SetAttribute(k => reference, v => "yes", "DataPointReference");
                    SetAttribute(k => onchange, v => "yes", "DataPointCheckForValueChange");
                    SetAttribute(k => onchange, v => "sync", "DataPointWriteMode");
                    SetAttribute(k => dCnable, v => "yes", "DataPointHandlingEnabled");

                    // Meta is repeated as a meta attribute only for groups whose Type ends with
                    // "Parameter".
                    SetAttribute(k => group.Key.EndsWith("Parameter"), v => v.Meta, "meta");

                    sub.Add(child);
                }

                element.Add(sub);

                // An extra DeviceError item follows the inputs. It has no id, and its Pos is 8
                // plus the number of inputs, so five inputs give Pos 13. It is added after sub was
                // placed in element and still shows in the output, because element holds sub
                // itself.
                if (group.Key == "InputsData")
                {
                    sub.Add(new XElement("Item",
                        new XAttribute("Read", "1"),
                        new XAttribute("Name", "DeviceError"),
                        new XAttribute("Pos", $"{8 + group.Count()}")));
                }
            }

            return element;
        }
    }
}
