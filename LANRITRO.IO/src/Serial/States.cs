using System.Runtime.CompilerServices;

namespace LANRITRO.IO.Serial {
    public class States : IO.States {
        /// <summary>
        /// Aliases the inherited Ready state, so a serial connection counts as ready once it is
        /// established.
        /// </summary>
        public static readonly int ConnectionEstablished = Ready;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public new static string ToString(int i) { 
            return i == ConnectionEstablished ? nameof(ConnectionEstablished) : IO.States.ToString(i); 
        }
    }
}
