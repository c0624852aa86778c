/*
 * A list of devices that gives the first device with a matching DeviceId or null, the distinct
 * ids, and a DevicesList element holding each device's own XML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LANRITRO.Projects
{
    public class Devices : List<Device>
    {
        public Device GetDevice(string id)
        {
            return this.FirstOrDefault(k => k.DeviceId == id);
        }

        public List<string> GetDeviceIds()
        {
            return this.Select(k => k.DeviceId).Distinct().ToList();
        }

        public XElement ToXElement()
        {
            var rootelement = new XElement("DevicesList", this.Select(k => k.ToXElement()));

            return rootelement;
        }
    }

}
