// Stand-in for PEAK's PCANBasic .NET assembly, which the program loads at start to see that the PCAN
// driver is installed. Only the members the program names: the channel condition and the loader.
// The stand-in driver is always there, so loading succeeds.
using System.Reflection;

namespace LANRITRO.IO.Can
{
    /// <summary>
    /// State of a PCAN channel as the driver reports it.
    /// </summary>
    public enum TPCANChannelCondition : byte
    {
        PCAN_CHANNEL_UNAVAILABLE = 0,
        PCAN_CHANNEL_AVAILABLE = 1,
        PCAN_CHANNEL_OCCUPIED = 2,
    }
}

namespace LANRITRO.IO
{
    public static class PCANBasicClassLoader
    {
        /// <summary>
        /// Loads the PCANBasic assembly; throws when it cannot be loaded.
        /// </summary>
        public static Assembly Load()
        {
            return Assembly.Load(new AssemblyName("PCANBasic"));
        }
    }
}
