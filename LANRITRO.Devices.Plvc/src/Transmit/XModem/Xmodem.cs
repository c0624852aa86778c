/*
 * Models the steps of an XModem transfer as Datum objects and inspects transfer dictionaries. Each
 * Datum subclass sets the command to send in its constructor, and all but DatumCancel also set a
 * retry limit and a timeout in milliseconds. DatumWriteFrame also carries a frame counter and a
 * payload. Retries, DateTimeDataOut and the Reactions map from response type to handler are public
 * to change while a step is in use. DatumNames maps dictionary keys to display names ignoring
 * case, and PlvcXModemHelper tests whether a dictionary's "Command" entry holds EOT or
 * PLVC_WRITE_DONE_ACK.
 */
using LANRITRO.Devices.Plvc.Parameters;
using LANRITRO.Devices.Plvc.Transmit;
using LANRITRO.IO.Protocols;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using static LANRITRO.Devices.Plvc.Transmit.XModem.Datum;
using System.Resources;
using LANRITRO.Devices.Plvc;

namespace LANRITRO.Devices.Plvc.Transmit.XModem
{
    public class Datum
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Datum));

        private Command command;
        private int counter;
        private byte[] data;
        /// <summary>
        /// Null until set through DateTimeDataOut; nothing in this class sets it.
        /// </summary>
        private Nullable<DateTime> _dateTimeDataOut;
        /// <summary>
        /// Counts attempts for this step; it starts at 0 and changes only through the public
        /// Retries setter.
        /// </summary>
        private int retries = 0;

        /// <summary>
        /// Created empty and never replaced; the Reactions getter returns this same instance, so
        /// handlers added by one caller are seen by every holder of the Datum.
        /// </summary>
        private readonly Dictionary<ResponseType, Action<EventArgs>> reactions = new Dictionary<ResponseType, Action<EventArgs>>();

        private int maxretries;
        private int timeoutinms;
        /// <summary>
        /// Each subclass constructor sets it once; the protected setter keeps other code from
        /// changing it.
        /// </summary>
        public Command Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return command;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            protected set
            {
                command = value;
            }
        }
        public int Counter
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return counter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            protected set
            {
                counter = value;
            }
        }
        /// <summary>
        /// Only DatumWriteFrame sets it, storing the caller's array itself, so it is null for every
        /// other step.
        /// </summary>
        public byte[] Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return data;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            protected set
            {
                data = value;
            }
        }
        public Nullable<DateTime> DateTimeDataOut
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return _dateTimeDataOut;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                _dateTimeDataOut = value;
            }
        }
        public int MaxRetries
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return maxretries;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            protected set
            {
                maxretries = value;
            }
        }
        public Dictionary<ResponseType, Action<EventArgs>> Reactions
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return reactions;
            }
        }

        public int Retries
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get { return retries; }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set { retries = value; }
        }

        /// <summary>
        /// The public setter lets a caller change the timeout that the subclass constructor chose.
        /// </summary>
        public int TimeoutInMs
        {
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            get
            {
                return timeoutinms;
            }
            [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
            set
            {
                timeoutinms = value;
            }
        }

        /// <summary>
        /// Protected, so only subclasses create steps; a subclass that sets no limits leaves
        /// MaxRetries and TimeoutInMs at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        protected Datum()
        {

        }

        /// <summary>
        /// The datum name for each key of a transfer dictionary.
        /// </summary>
        public static DatumNames Datums { get; } = new DatumNames();

        /// <summary>
        /// Only WRITE_FRAME adds details: a 128-byte frame with counter 3 gives "Send(WRITE_FRAME,
        /// [data = 128 bytes, counter = 3])". Commands without a branch, such as
        /// PLVC_WRITE_DONE_CAN, print their byte value as two upper-case hex digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (command == Command.STX)
            {
                sb.Append("Send(STX)");
            }
            else if (command == Command.EOT)
            {
                sb.Append("Send(EOT)");
            }
            else if (command == Command.WRITE_INITIALIZER)
            {
                sb.Append("Send(WRITE_INITIALIZER)");
            }
            else if (command == Command.WRITE_FRAME)
            {
                // Count() needs Data to be non-null, which holds for a DatumWriteFrame built with
                // a non-null array.
                sb.Append(
                    string.Format(
                      "Send(WRITE_FRAME, [data = {0} bytes, counter = {1}])", data.Count(), counter));
            }
            else if (command == Command.PLVC_WRITE_DONE_ACK)
            {
                sb.Append("Send(ACK)");
            }
            else if (command == Command.PLVC_WRITE_DONE_NAK)
            {
                sb.Append("Send(NAK)");
            }
            else
            {
                sb.Append(
                    string.Format(
                      "Send(Command=0x{0:X2})", (byte)command));
            }

            return sb.ToString();
        }

    }

    /// <summary>
    /// Names the entries of a transfer dictionary: "DataAppToDevice" (bytes to send),
    /// "DataDeviceToApp" (bytes received) and "Command". Keys are matched ignoring case; any
    /// other key names itself.
    /// </summary>
    public sealed class DatumNames
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "DataAppToDevice", "data-app-to-device" },
            { "DataDeviceToApp", "data-device-to-app" },
            { "Command", "command" },
        };

        /// <summary>
        /// A null key returns null; for example, "DATAAPPTODEVICE" gives "data-app-to-device" and
        /// "Foo" gives "Foo".
        /// </summary>
        public string this[string index] => index != null && names.TryGetValue(index, out string name) ? name : index;
    }

    public class DatumCancel : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumCancel()
        {
            // Sets no retry limit or timeout, so both stay 0.
            Command = Command.PLVC_WRITE_DONE_CAN;
        }
    }

    public class DatumWriteInitializer : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumWriteInitializer()
        {
            Command = Command.WRITE_INITIALIZER;

            MaxRetries = 1200; // 20 min wait at 1000ms
            TimeoutInMs = 1000;
        }
    }

    public class DatumEndOfTransmission : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumEndOfTransmission(int counter)
        {
            Command = Command.EOT;

            MaxRetries = 1;

            TimeoutInMs = 2000;
        }
    }

    public class DatumStartOfTransmission : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumStartOfTransmission()
        {
            Command = Command.STX;

            MaxRetries = 2;
            TimeoutInMs = 1000;
        }
    }

    public class DatumAcknowledgement : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumAcknowledgement()
        {
            Command = Command.PLVC_WRITE_DONE_ACK;

            MaxRetries = 1;

            TimeoutInMs = 1000;
        }
    }

    public class DatumNegativeAcknowledgement : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumNegativeAcknowledgement()
        {
            Command = Command.PLVC_WRITE_DONE_NAK;

            MaxRetries = 1;

            TimeoutInMs = 2000;
        }
    }

    public class DatumWriteFrame : Datum
    {
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public DatumWriteFrame(int counter, byte[] data)
        {
            Command = Command.WRITE_FRAME;
            Counter = counter;
            // Keeps a reference to the caller's array, so that array must not be changed while
            // this Datum is in use.
            Data = data;

            // if no acknowledgement received
            MaxRetries = 5;

            TimeoutInMs = 2000;
        }
    }

    public static class PlvcXModemHelper
    {
        /// <summary>
        /// True only when the dictionary's Command entry is EOT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static bool IsTransferingDataAppToDevice(Dictionary<string, object> dict)
        {
            if (dict == null)
                throw new ArgumentNullException();

            bool isTransferingData = IsCommand(dict, command: Command.EOT);

            return isTransferingData;
        }

        /// <summary>
        /// True only when the dictionary's Command entry is PLVC_WRITE_DONE_ACK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        public static bool IsTransferingDataDeviceToApp(Dictionary<string, object> dict)
        {
            if (dict == null)
                throw new ArgumentNullException();

            bool isTransferingData = IsCommand(dict, command: Command.PLVC_WRITE_DONE_ACK);

            return isTransferingData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // Obfuscator pattern
        private static bool IsCommand(Dictionary<string, object> dict, Command command)
        {
            if (dict == null)
                throw new ArgumentNullException();

            bool isCommand = false;

            // The lookup uses the dictionary's own comparer, so unlike DatumNames it ignores case
            // only if the caller built the dictionary that way.
            if (dict.ContainsKey("Command"))
            {
                // The as-cast yields null for a null value or one of another type, such as a
                // string, so such entries count as no match.
                Command? _command = dict["Command"] as Command?;
                if (_command != null)
                {
                    if (_command == command)
                    {
                        isCommand = true;
                    }
                }
            }

            return isCommand;
        }
    }
}
