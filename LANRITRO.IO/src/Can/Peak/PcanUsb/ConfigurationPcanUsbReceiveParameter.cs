/*
 * Holds a receive filter for PCAN-USB messages: an inclusive id range plus one switch for each
 * message type. Every switch starts on and the range starts at 0..0. DevicePcanUsb.OnDataIn reads
 * these values for each received message. Equality, inequality and the hash code all rest on the
 * ToString text, so two instances are equal when every property they print is equal.
 */
namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public class ConfigurationPcanUsbReceiveParameter : Interfaces.IConfigurationPcanUsbReceiveParameter
    {
        private uint receiveMessagesFromId = 0;
        public uint ReceiveMessagesFromId
        {
            get { return receiveMessagesFromId; }
            set { receiveMessagesFromId = value; }
        }
        /// <summary>
        /// Inclusive upper bound. DevicePcanUsb.OnDataIn applies the range only when this value is
        /// above 0, so the default of 0 lets every id through whatever ReceiveMessagesFromId holds.
        /// </summary>
        private uint receiveMessagesToId = 0;
        public uint ReceiveMessagesToId
        {
            get { return receiveMessagesToId; }
            set { receiveMessagesToId = value; }
        }
        private bool receiveMessageTypeStandard = true;
        public bool ReceiveMessageTypeStandard
        {
            get { return receiveMessageTypeStandard; }
            set { receiveMessageTypeStandard = value; }
        }
        private bool receiveMessageTypeRemoteTransmitRequest = true;
        public bool ReceiveMessageTypeRemoteTransmitRequest
        {
            get { return receiveMessageTypeRemoteTransmitRequest; }
            set { receiveMessageTypeRemoteTransmitRequest = value; }
        }
        private bool receiveMessageTypeExtended = true;
        public bool ReceiveMessageTypeExtended
        {
            get { return receiveMessageTypeExtended; }
            set { receiveMessageTypeExtended = value; }
        }
        private bool receiveMessageTypeErrorFrame = true;
        public bool ReceiveMessageTypeErrorFrame
        {
            get { return receiveMessageTypeErrorFrame; }
            set { receiveMessageTypeErrorFrame = value; }
        }        
        private bool receiveMessageTypeStatus = true;
        public bool ReceiveMessageTypeStatus
        {
            get { return receiveMessageTypeStatus; }
            set { receiveMessageTypeStatus = value; }
        }

        public override string ToString()
        {
            // Equality and GetHashCode depend on this text, so a property left out of it would not
            // count towards equality. Example: From 0x100 and To 0x1FF print as "Ids: 100..1FF".
            return $"Ids: {ReceiveMessagesFromId:X}..{ReceiveMessagesToId:X}, Standard: {ReceiveMessageTypeStandard}, RemoteTransmitRequest: {ReceiveMessageTypeRemoteTransmitRequest}, Extended: {ReceiveMessageTypeExtended}, ErrorFrame: {ReceiveMessageTypeErrorFrame}, Status: {ReceiveMessageTypeStatus}";
        }

        /// <summary>
        /// Equal when the id range and every switch are.
        /// </summary>
        public static bool operator ==(ConfigurationPcanUsbReceiveParameter o1, ConfigurationPcanUsbReceiveParameter o2)
        {
            // ReferenceEquals covers both-null and the same instance. The "is object" tests keep
            // ToString from being called on null and avoid re-entering this operator, which "o1 ==
            // null" would do.
            return ReferenceEquals(o1, o2) || (o1 is object && o2 is object && o1.ToString() == o2.ToString());
        }

        public override bool Equals(object obj) => obj is ConfigurationPcanUsbReceiveParameter other && this == other;

        /// <summary>
        /// Hashes the same text that equality compares, so equal instances always give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() => ToString().GetHashCode();

        public static bool operator !=(ConfigurationPcanUsbReceiveParameter o1, ConfigurationPcanUsbReceiveParameter o2)
        {
            return !(o1 == o2);
        }
    }
}
