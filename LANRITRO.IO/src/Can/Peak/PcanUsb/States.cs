/*
 * Extends the shared state set: ConnectionEstablished is an alias of Ready, and ToString shows
 * Closed as "PcanOpen" and passes every other state on to CanDataIf.States.
 */
using LANRITRO.IO.CanApi;
using log4net;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class States : LANRITRO.IO.States
    {
        public static int ConnectionEstablished = Ready;

        public static string ToString(int i)
        {
            if (i == Closed)
            {
                return "PcanOpen";
            }
            return CanDataIf.States.ToString(i);
        }
    }
}
