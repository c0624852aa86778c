/*
 * Base view for connection details that stores device-type and connection-type strings; Init
 * returns true without reading its argument, and GetParameter returns null rather than a
 * dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace LANRITRO.UI.Connections
{
    public class ConnectionInfoBase : LANRITRO.UI.BaseUserInterfaceSimple
    {

        public string DeviceType { get; set; }
        public string ConnectionType { get; set; }

        public override bool Init(object o)
        {
            return true;
        }

        public override Dictionary<string, object> GetParameter()
        {
            return null;
        }
    }
}
