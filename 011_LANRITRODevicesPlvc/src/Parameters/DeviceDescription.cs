using LANRITRO.Base.Base;
using System.Collections.Generic;


namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Describes one device pin on a terminal strip, with English and German display names.
    /// </summary>
    public sealed class DeviceDescription : IHasDisplayNameDeDe, IHasDisplayNameEnUs
    {
        /// <summary>
        /// All text properties start as null, so anything that trims or parses them must handle
        /// null first.
        /// </summary>
        public string Name { get; set; } = null;

        public string PinAssignment { get; set; } = null;

        public string TerminalStrip { get; set; } = null;

        public string TerminalStripOld { get; set; } = null;

        public string Pin { get; set; } = null;

        public string DisplayNameEnUs { get; set; } = null;

        public string DisplayNameDeDe { get; set; } = null;

        public string PLC_Address { get; set; } = null;

        public string PLC_Address_Optional { get; set; } = null;

        public string CommentEnUs { get; set; } = null;

        public string ConnectionDataEnUs { get; set; } = null;

        /// <summary>
        /// Nullable, and stays null unless set, so it can differ from an explicit false.
        /// </summary>
        public bool? AutoSaveEE { get; set; } = null;

        public override string ToString()
        {
            return null;
        }
        /// <summary>
        /// Private, so code outside this class gets instances only through FromDictionary.
        /// </summary>
        private DeviceDescription()
        {
        }

        public static DeviceDescription FromDictionary(Dictionary<string, object> dict)
        {
            return null;
        }

        /// <summary>
        /// Dictionary key strings. Some differ from the field names: DisplayNameDeDe is
        /// "DisplayDeDe" and PLC_Address is "PLCAddress".
        /// </summary>
        private static class Key
        {
            public static string AutoSaveEE = "AutoSaveEE";
            
            public static string CommentEnUs = "CommentEnUs";
            
            public static string ConnectionDataEnUs = "ConnectionDataEnUs";
            
            public static string DisplayNameDeDe = "DisplayDeDe";
            
            public static string Device = "Device";
            
            public static string DisplayNameEnUs = "DisplayEnUs";
            
            public static string TerminalPin = "TerminalPin";
            
            public static string PinAssignment = "PinAssignment";
            
            public static string PLC_Address = "PLCAddress";
            
            public static string PLC_Address_Optional = "PLCAddressOptional";
            
            public static string TerminalStrip = "TerminalStrip";
            
            public static string TerminalStripOld = "TerminalStripOld";
        }
    }
}
