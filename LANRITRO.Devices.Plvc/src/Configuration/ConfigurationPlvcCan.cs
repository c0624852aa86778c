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

        /// <summary>
        /// The index of the controller on the bus (its reply id is 0x7E9 plus the index).
        /// </summary>
        public byte PlvcIndex
        {
            get { return plvcIndex; }
            set { plvcIndex = value; }
        }

        /// <summary>
        /// The CAN ids the link takes replies from.
        /// </summary>
        public List<uint> ReceiveIndices
        {
            get { return receiveIndices; }
            set { receiveIndices = value; }
        }

        /// <summary>
        /// CAN FD, and the standard and extended acceptance filters, as the configuration text
        /// shows them.
        /// </summary>
        public bool FdEnabled { get; set; }

        public string FilterStandard { get; set; }

        public string FilterExtended { get; set; }

        public override string ToString()
        {
            return "plvc index:" + PlvcIndex;
        }
    }
}
