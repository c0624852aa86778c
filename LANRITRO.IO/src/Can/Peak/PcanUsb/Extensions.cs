/*
 * Extension methods on the CanApi2 message types format messages and timestamps as text and test
 * MsgType flags for error kinds. Each TCANRcvMsg overload works on its embedded CANMsg and
 * otherwise matches the TCANMsg overload. The error checks go through IsError, which needs every
 * bit of the given mask to be set. The error counters read Data[2] only when their own condition
 * holds, and return 0 otherwise.
 */
using System;
using CanApi2;
using log4net;

namespace LANRITRO.IO.Can.Peak.PcanUsb
{
    public static class Extensions
    {
        /// <summary>
        /// BitConverter.ToString writes the payload as hyphen-separated hex pairs and the ID is
        /// printed in hex, so Data {0x01, 0xAB} with ID 0x1F0 gives "Data = 01-AB; ID = 1F0;".
        /// </summary>
        public static string ToStringExt(this TCANMsg msg)
        {
            return $"Data = {BitConverter.ToString(msg.Data)}; ID = {msg.ID:X};";
        }

        public static string ToStringExt(this TCANRcvMsg msg)
        {
            return $"Mdsi = {msg.Mdsi}; Data = {BitConverter.ToString(msg.CANMsg.Data)}; ID = {msg.CANMsg.ID:X};";
        }

        public static string ToStringExt(this TCANTimestamp tmstmp)
        {
            // Only millis_overflow is printed in hex; millis and micros are printed in decimal.
            return $"Timestamp: millis_overflow = {tmstmp.millis_overflow:X}; Millis = {tmstmp.millis}; Micros = {tmstmp.micros}";
        }

        /// <summary>
        /// HasFlag is true only when every bit of type is set in MsgType, so a type of 0 always
        /// yields true.
        /// </summary>
        public static bool IsMessageType(this TCANMsg msg, int type)
        {
            return msg.MsgType.HasFlag((TPCANMessageType)type);
        }

        public static bool IsMessageType(this TCANRcvMsg msg, int type)
        {
            return msg.CANMsg.MsgType.HasFlag((TPCANMessageType)type);
        }

        public static bool IsBitError(this TCANMsg msg)
        {
            return IsError(msg, 0x40);
        }

        public static bool IsBitError(this TCANRcvMsg msg)
        {
            return IsError(msg.CANMsg, (int)TPCANMessageType.PCAN_MESSAGE_ERRBIT);
        }

        public static bool IsFormError(this TCANMsg msg)
        {
            return IsError(msg, (int)TPCANMessageType.PCAN_MESSAGE_ERRFORM);
        }

        public static bool IsFormError(this TCANRcvMsg msg)
        {
            return IsError(msg.CANMsg, (int)TPCANMessageType.PCAN_MESSAGE_ERRFORM);
        }

        public static bool IsStuffError(this TCANMsg msg)
        {
            return IsError(msg, 0x20);
        }

        public static bool IsStuffError(this TCANRcvMsg msg)
        {
            return IsError(msg.CANMsg, (int)TPCANMessageType.PCAN_MESSAGE_ERRSTUFF);
        }

        public static bool IsOtherError(this TCANMsg msg)
        {
            return IsError(msg, (int)TPCANMessageType.PCAN_MESSAGE_ERRBUSHEAVY);
        }

        public static bool IsOtherError(this TCANRcvMsg msg)
        {
            return IsError(msg.CANMsg, (int)TPCANMessageType.PCAN_MESSAGE_ERRBUSHEAVY);
        }

        /// <summary>
        /// The mask is matched as a whole, not bit by bit: with MsgType 0x10, a mask of 0x10 gives
        /// true but a mask of 0x30 gives false.
        /// </summary>
        private static bool IsError(this TCANMsg msg, int bitvalue)
        {
            return (msg.MsgType & (TPCANMessageType)bitvalue) == (TPCANMessageType)bitvalue;
        }

        public static bool IsErrorDuringReception(this TCANMsg msg)
        {
            bool isErrorDuringReception = IsError(msg, 1 << 4);
            return isErrorDuringReception;
        }

        public static bool IsErrorDuringReception(this TCANRcvMsg msg)
        {
            bool isErrorDuringReception = IsError(msg.CANMsg, 1 << 4);
            return isErrorDuringReception;
        }

        public static bool IsErrorDuringTransmission(this TCANMsg msg)
        {
            bool isErrorDuringTransmission = IsError(msg, 1 << 5);
            return isErrorDuringTransmission;
        }

        public static bool IsErrorDuringTransmission(this TCANRcvMsg msg)
        {
            bool isErrorDuringTransmission = IsError(msg.CANMsg, 1 << 5);
            return isErrorDuringTransmission;
        }

        /// <summary>
        /// Data needs at least three bytes when the reception flag is set; when the flag is clear,
        /// Data is never read and 0 is returned.
        /// </summary>
        public static int GetErrorCounterRx(this TCANMsg msg)
        {
            if (msg.IsErrorDuringReception())
            {
                return msg.Data[2] & 0xFF;
            }
            return 0;
        }

        public static int GetErrorCounterRx(this TCANRcvMsg msg)
        {
            return msg.CANMsg.GetErrorCounterRx();
        }

        /// <summary>
        /// This test reads Data[1] instead of a MsgType flag, so Data needs at least two bytes in
        /// every case, and three when Data[1] is 0x4.
        /// </summary>
        public static int GetErrorCounterTx(this TCANMsg msg)
        {
            if (msg.Data[1] == 0x4)
            {
                return msg.Data[2] & 0xFF;
            }
            return 0;
        }

        public static int GetErrorCounterTx(this TCANRcvMsg msg)
        {
            return msg.CANMsg.GetErrorCounterTx();
        }
    }
}
