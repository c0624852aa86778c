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
            return null;
        }

        public static bool operator ==(ConfigurationPcanUsbClientParameter o1, ConfigurationPcanUsbClientParameter o2)
        {
            return true;
        }

        public static bool operator !=(ConfigurationPcanUsbClientParameter o1, ConfigurationPcanUsbClientParameter o2)
        {
            return !(o1 == o2);
        }
    }
}
