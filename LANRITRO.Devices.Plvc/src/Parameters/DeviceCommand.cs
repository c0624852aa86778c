/*
 * Builds one device command from a dictionary: an identifier, a parameter name, an optional
 * timeout and short values held as separated text. Only FromDictionary can create a command. The
 * static constructor sets the shared separator before any parse.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    using Keys = List<string>;
    using Values = Dictionary<string, object>;

    [DebuggerDisplay("{Identifier} {AJ71_Index}")]
    public sealed class DeviceCommand
    {
        static readonly ILog log;
        /// <summary>
        /// Every parse shares this separator, so changing it affects every later FromDictionary
        /// call.
        /// </summary>
        static public char ValuesSeparator;
        private string identifier; 
        private short[] values; 
        private string paramName; 
        private int? timeout; 
        public string Identifier 
        { 
            get { return identifier; }
            set { identifier = value; }
        }
        public short[] Values { 
            get { return values; }
            set { values = value; }
        }
        public string ParamName { 
            get { return paramName; }
            set { paramName = value; }
        } 
        public int? Timeout {
            get { return timeout; }
            set { timeout = value; }
        } 
        private DeviceCommand()
        { }
        /// <summary>
        /// Values are given as one text, e.g. "1;0;2" with the default separator.
        /// </summary>
        public static DeviceCommand FromDictionary(Dictionary<string, object> dict)
        {
            // ToString lets a stored value that is not text be split as well. Null or empty text
            // gives an empty array.
            string values = dict.Get(Key.Command.Values)?.ToString();
            // A value of the wrong type leaves Timeout or a name null. Pieces are trimmed, so " 1;
            // 2" gives {1, 2}. An empty piece, or a number outside -32768..32767, makes
            // short.Parse throw.
            return new DeviceCommand
            {
                Identifier = dict.Get(Key.Command.Identifier) as string,
                ParamName = dict.Get(Key.Command.ParamName) as string,
                Timeout = dict.Get(Key.Command.Timeout) as int?,
                Values = string.IsNullOrEmpty(values)
                    ? new short[0]
                    : values.Split(ValuesSeparator).Select(v => short.Parse(v.Trim())).ToArray(),
            };
        }
        static DeviceCommand()
        {
            log = LogManager.GetLogger( typeof(DeviceCommand));
            ValuesSeparator = ';';
        }
    }
}
