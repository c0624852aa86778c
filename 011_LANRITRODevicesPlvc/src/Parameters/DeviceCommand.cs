using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    using Keys = List<string>;
    using Values = Dictionary<string, object>;

    [DebuggerDisplay("{Identifier} {AJ71_Index}")]
    public sealed class DeviceCommand
    {
        /// <summary>
        /// Shared logger for all commands, created once in the static constructor.
        /// </summary>
        static readonly ILog log;
        /// <summary>
        /// Public and mutable, so any caller can change how value lists are split for every
        /// command.
        /// </summary>
        static public char ValuesSeparator;
        private string identifier; 
        private short[] values; 
        private string paramName; 
        private int? timeout; 
        public string Identifier 
        { 
            get { return null; }
            set {  }
        }
        public short[] Values { 
            get { return null; }
            set {  }
        }
        public string ParamName { 
            get { return null; }
            set {  }
        } 
        public int? Timeout {
            get { return null; }
            set {  }
        } 
        /// <summary>
        /// Private so instances come only from FromDictionary.
        /// </summary>
        private DeviceCommand()
        { }
        public static DeviceCommand FromDictionary(Dictionary<string, object> dict)
        {
            return null;
        }
        /// <summary>
        /// Runs before first use of the type, so the separator defaults to a semicolon until
        /// reassigned.
        /// </summary>
        static DeviceCommand()
        {
            log = LogManager.GetLogger( typeof(DeviceCommand));
            ValuesSeparator = ';';
        }
    }
}
