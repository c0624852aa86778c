using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Configuration
{
    /// <summary>
    /// Plvc device configuration via can
    /// </summary>
    public class ConfigurationPlvcCan : ConfigurationPlvc
    {
        private byte plvcIndex;
        private List<uint> receiveIndices;

        public byte PlvcIndex
        {
            // Always reads 0 and ignores assignments.
            get { return 0; }
            set { }
        }

        public List<uint> ReceiveIndices
        {
            // Always reads null and ignores assignments, so callers must handle a null list.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Yields null, so string concatenation or formatting shows nothing for this configuration.
        /// </summary>
        public override string ToString()
        {
            return null;
        }
    }
}
