using System;
using System.Runtime.CompilerServices;

namespace LANRITRO.IO.Protocols {
    /// <summary>
    /// Base for data protocols; DataIn receives incoming data as an event handler.
    /// </summary>
    public class ProtocolBase : BaseObjectImplementation, Interfaces.IProtocol {
        #region data members
        string idDataProcessor;
        #endregion
        #region properties
        /// <summary>
        /// Identifies the data processor this protocol feeds; the setter discards the value.
        /// </summary>
        public string IdDataProcessor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return idDataProcessor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }
        #endregion
        #region methods
        #region overrides
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DataIn(object sender, EventArgs e) { }
        #endregion
        #endregion
    }
}
