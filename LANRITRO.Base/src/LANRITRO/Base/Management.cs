using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LANRITRO.Base
{
    /// <summary>
    /// What the publishers of events share: their ids, the method that calls, the text of an error
    /// there.
    /// </summary>
    public static class Management
    {
        private static int publisherId;

        /// <summary>
        /// A new number on each read, for the ids of publishers.
        /// </summary>
        public static string PublisherId => Interlocked.Increment(ref publisherId).ToString();

        /// <summary>
        /// The method that reads this.
        /// </summary>
        public static MethodBase MethodBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new StackFrame(1).GetMethod(); }
        }

        public static string Error(string place)
        {
            return "Error in " + place;
        }
    }
}
