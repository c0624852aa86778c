/*
 * Bit values and names for device states. Each state is a separate bit, and ToString matches exact
 * values only, so a combination such as Started|Running (0x0003) comes back as "Unknown".
 */
using System.Runtime;
using LANRITRO.Base;

namespace LANRITRO.IO
{
    public class States
    {
        public static int Started = 0x0001;
        public static int Running = 0x0002;
        public static int Ready = 0x0004;
        public static int Stopped = 0x0008;
        public static int Closed = 0x0010;

        public static string ToString(int i)
        {
            if (i == Started)
                return nameof(Started);
            if (i == Running)
                return nameof(Running);
            if (i == Ready)
                return nameof(Ready);
            if (i == Stopped)
                return nameof(Stopped);
            if (i == Closed)
                return nameof(Closed);
            return "Unknown";
        }
    }
}
