/*
 * Holds one device pin row read from a table: names, terminal strip and pin, PLC addresses,
 * display texts and optional flags. FromDictionary is the only way to build one, since the
 * constructor is private. It reads each field under a key from the nested Key class and leaves a
 * field null when the entry's value is not of the expected type. DeviceDescriptionComparer sorts
 * these rows by terminal strip, pin assignment and name.
 */
using LANRITRO.Base;
using System.Collections.Generic;


namespace LANRITRO.Devices.Plvc.Parameters
{
    public sealed class DeviceDescription : IHasDisplayNameDeDe, IHasDisplayNameEnUs
    {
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

        public bool? AutoSaveEE { get; set; } = null;

        /// <summary>
        /// The channel of the pin, where the table gives one.
        /// </summary>
        public int? Channel { get; set; } = null;

        /// <summary>
        /// The names the device model uses for Name and PinAssignment.
        /// </summary>
        public string DeviceName => Name;
        public string PinAssignmentName => PinAssignment;

        /// <summary>
        /// Outputs carry an IEC output address (%Q...), inputs any other.
        /// </summary>
        public bool IsOutput => PLC_Address != null && PLC_Address.TrimStart().StartsWith("%Q");

        public override string ToString()
        {
            // Null parts become empty text, so a row with name K1, strip X1, pin 3 and no pin
            // assignment reads as "K1  X1:3".
            return Name + " " + PinAssignment + " " + TerminalStrip + ":" + Pin;
        }
        /// <summary>
        /// Private so that rows are created through FromDictionary.
        /// </summary>
        private DeviceDescription()
        {
        }

        public static DeviceDescription FromDictionary(Dictionary<string, object> dict)
        {
            // The as casts give null rather than throwing when a value has another type. Only Pin
            // is turned into text with ToString, so a numeric pin such as 3 becomes "3". Channel
            // needs a boxed int exactly, so a long or the string "2" leaves it null.
            return new DeviceDescription
            {
                Name = dict.Get(Key.Device) as string,
                PinAssignment = dict.Get(Key.PinAssignment) as string,
                TerminalStrip = dict.Get(Key.TerminalStrip) as string,
                TerminalStripOld = dict.Get(Key.TerminalStripOld) as string,
                Pin = dict.Get(Key.TerminalPin)?.ToString(),
                DisplayNameEnUs = dict.Get(Key.DisplayNameEnUs) as string,
                DisplayNameDeDe = dict.Get(Key.DisplayNameDeDe) as string,
                PLC_Address = dict.Get(Key.PLC_Address) as string,
                PLC_Address_Optional = dict.Get(Key.PLC_Address_Optional) as string,
                CommentEnUs = dict.Get(Key.CommentEnUs) as string,
                ConnectionDataEnUs = dict.Get(Key.ConnectionDataEnUs) as string,
                AutoSaveEE = dict.Get(Key.AutoSaveEE) as bool?,
                Channel = dict.Get(Key.Channel) as int?,
            };
        }

        /// <summary>
        /// Column keys of the source table. They don't all match the property names: the display
        /// names are read from DisplayDeDe and DisplayEnUs.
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

            public static string Channel = "Channel";
        }
    }
}
