using System.Runtime.CompilerServices;


namespace LANRITRO.IO.Protocols.XModem {
    /// <summary>
    /// Common base for XModem frames: the raw bytes and the response type they carry.
    /// </summary>
    public abstract class FrameBase {
        #region data members
        byte[] bytes = null;
        /// <summary>
        /// Zero is the default ResponseType value for a frame that has not been classified.
        /// </summary>
        ResponseType responseType = 0;
        #endregion
        #region properties
        /// <summary>
        /// The setter is protected so that only derived frames define their content.
        /// </summary>
        public byte[] Bytes {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bytes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set { bytes = value; }
        }
        public ResponseType ResponseType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return responseType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set { responseType = value; }
        }
        #endregion
        #region methods
        #region overrides
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return $"{ResponseType}: {(bytes == null ? "" : System.BitConverter.ToString(bytes))}";
        }
        #endregion
        #endregion
    }
}
