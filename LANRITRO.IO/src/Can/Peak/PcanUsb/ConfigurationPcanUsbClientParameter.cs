/*
 * Holds five on/off switches for a PCAN-USB client, all starting true, and gives them value
 * equality. Equality and hashing both work through ToString. Two instances are equal when their
 * text renderings match, so a switch must appear in ToString to count toward equality or the hash.
 */
namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class ConfigurationPcanUsbClientParameter : Interfaces.IConfigurationPcanUsbClientParameter
    {
        /// <summary>
        /// Every client switch defaults to true. A freshly created parameter set enables all
        /// options until configuration turns individual ones off.
        /// </summary>
        private bool receiveOwnTransmittedMessages = true;
        public bool ReceiveOwnTransmittedMessages
        {
            get { return receiveOwnTransmittedMessages; }
            set { receiveOwnTransmittedMessages = value; }
        }

        private bool errorFramesActivated = true;
        public bool ErrorFramesActivated
        {
            get { return errorFramesActivated; }
            set { errorFramesActivated = value; }
        }

        /// <summary>
        /// This switch applies only to 11-bit (standard) identifiers. Extended identifiers have no
        /// counterpart switch here.
        /// </summary>
        private bool exactFilteringOf11BitMessages = true;
        public bool ExactFilteringOf11BitMessages
        {
            get { return exactFilteringOf11BitMessages; }
            set { exactFilteringOf11BitMessages = value; }
        }

        private bool sdoStatusWillBeReceived = true;
        public bool SdoStatusWillBeReceived
        {
            get { return sdoStatusWillBeReceived; }
            set { sdoStatusWillBeReceived = value; }
        }

        private bool dualFilterMode = true;
        public bool DualFilterMode
        {
            get { return dualFilterMode; }
            set { dualFilterMode = value; }
        }

        public override string ToString()
        {
            // This text is the equality key: two fresh instances both render all five switches as
            // True and so compare equal.
            return $"ReceiveOwnTransmittedMessages: {ReceiveOwnTransmittedMessages}, ErrorFramesActivated: {ErrorFramesActivated}, ExactFilteringOf11BitMessages: {ExactFilteringOf11BitMessages}, SdoStatusWillBeReceived: {SdoStatusWillBeReceived}, DualFilterMode: {DualFilterMode}";
        }

        /// <summary>
        /// Equal when every switch is.
        /// </summary>
        public static bool operator ==(ConfigurationPcanUsbClientParameter o1, ConfigurationPcanUsbClientParameter o2)
        {
            // ReferenceEquals makes two nulls equal. A single null yields false before ToString
            // could be called on it.
            return ReferenceEquals(o1, o2) || (o1 is object && o2 is object && o1.ToString() == o2.ToString());
        }

        public override bool Equals(object obj) => obj is ConfigurationPcanUsbClientParameter other && this == other;

        /// <summary>
        /// The hash comes from the same text as equality, so equal instances hash alike. Changing a
        /// switch afterwards changes the hash, which strands an instance already used as a
        /// dictionary key.
        /// </summary>
        public override int GetHashCode() => ToString().GetHashCode();

        public static bool operator !=(ConfigurationPcanUsbClientParameter o1, ConfigurationPcanUsbClientParameter o2)
        {
            // Negating == keeps both operators consistent.
            return !(o1 == o2);
        }
    }
}
