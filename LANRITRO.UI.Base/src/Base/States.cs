/*
 * Holds three state codes as distinct single-bit values, so codes can be combined with bitwise OR.
 */
using System.Runtime.CompilerServices;

namespace LANRITRO.UI.Base
{
    public static class States
    {
        public static int Started = 0x1, Running = 0x2, Stopped = 0x4;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToString(int i)
        {
            return null;
        }
    }
}
