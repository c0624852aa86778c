using LANRITRO.Devices.Configuration;
using LANRITRO.Devices.IO;

namespace LANRITRO.Devices.Plvc.Configuration
{
    /// <summary>
    /// basic Plvc device configuration 
    /// </summary>
    public class ConfigurationPlvc : ConfigurationDevice
    {
    }
}
