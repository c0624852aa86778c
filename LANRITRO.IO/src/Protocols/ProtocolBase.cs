using System;
using System.Runtime.CompilerServices;
using LANRITRO.Base.Interfaces;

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
        /// Identifies the data processor this protocol takes its data from.
        /// </summary>
        public string IdDataProcessor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return idDataProcessor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { idDataProcessor = value; }
        }
        /// <summary>
        /// Ready while the worker runs.
        /// </summary>
        public bool ProtocolIsStateReady => IsRunning;

        public long MessageCounterRx => messageCounterRx;

        public long MessageCounterTx => messageCounterTx;

        private long messageCounterRx;
        private long messageCounterTx;
        #endregion
        #region methods
        #region overrides
        /// <summary>
        /// With IdDataProcessor set, only the data of that data processor is taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DataIn(object sender, EventArgs e) {
            if (IdDataProcessor == null || (sender as IIdentifiable)?.Id == IdDataProcessor) {
                System.Threading.Interlocked.Increment(ref messageCounterRx);
                base.DataIn(sender, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DataOut(object sender, EventArgs e) {
            System.Threading.Interlocked.Increment(ref messageCounterTx);
            base.DataOut(sender, e);
        }
        #endregion
        #endregion
    }
}
