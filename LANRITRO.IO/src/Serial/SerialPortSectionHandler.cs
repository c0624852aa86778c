using System.Collections;
using System.Configuration;
using System.Xml;

namespace LANRITRO.IO.Serial
{
    /// <summary>
    /// Reads the section LANRITRO.CP.Serial/System.IO.Ports.SerialPort of the program's
    /// configuration (see App.config): the port the program is set to and the display name that
    /// port had, as Helper.CheckConfiguration takes them.
    /// </summary>
    public class SerialPortSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return new DictionaryEntry(section.Attributes?["PortName"]?.Value, section.Attributes?["FriendlyName"]?.Value);
        }
    }
}
