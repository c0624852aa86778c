namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
    /// <summary>
    /// The one-byte commands of a PLVC XModem transfer, each with the byte sent on the line. A
    /// data block starts with WRITE_FRAME (SOH); the controller answers each step with
    /// PLVC_WRITE_DONE_ACK, PLVC_WRITE_DONE_NAK (repeat) or PLVC_WRITE_DONE_CAN (give up).
    /// </summary>
    public enum Command : byte
    {
        /// <summary> Start of a data block (SOH). </summary>
        WRITE_FRAME = 0x01,
        /// <summary> Start of transmission: asks the controller to send its data. </summary>
        STX = 0x02,
        /// <summary> End of transmission. </summary>
        EOT = 0x04,
        /// <summary> Acknowledge. </summary>
        PLVC_WRITE_DONE_ACK = 0x06,
        /// <summary> Negative acknowledge. </summary>
        PLVC_WRITE_DONE_NAK = 0x15,
        /// <summary> Cancel. </summary>
        PLVC_WRITE_DONE_CAN = 0x18,
        /// <summary> Asks the controller to get ready to receive ('W'). </summary>
        WRITE_INITIALIZER = 0x57,
    }
}
