using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace LANRITRO.UI.Plvc.Terminal.Base
{
    /// <summary>
    /// One entry of a level of the terminal's key menu, read from the Values element of its
    /// SequenceElement: its name, what it is assigned to ("UMM": a character of the user menu
    /// mode, else a key), its row and column, the byte (or bytes) it sends and its function (1 or
    /// 2: it moves by byteValue levels on).
    /// </summary>
    public class SequenceElement
    {
        public string Name { get; set; }

        public string WhoIsMyAssigned { get; set; }

        public uint rownumber { get; set; }

        public uint columnnumber { get; set; }

        public byte byteValue { get; set; }

        public byte[] byteValues { get; set; } = new byte[0];

        public int functionID { get; set; }

        /// <summary>
        /// E.g. &lt;Values Name="Start" Assigned="KEY" Row="1" Column="0" Byte="0x31"
        /// Bytes="0x1B 0x31" Function="1" /&gt;; a missing attribute leaves its default.
        /// </summary>
        public static SequenceElement FromValues(XElement values)
        {
            return new SequenceElement
            {
                Name = (string)values.Attribute("Name"),
                WhoIsMyAssigned = (string)values.Attribute("Assigned"),
                rownumber = (uint?)values.Attribute("Row") ?? 0,
                columnnumber = (uint?)values.Attribute("Column") ?? 0,
                byteValue = ParseBytes((string)values.Attribute("Byte")).FirstOrDefault(),
                byteValues = ParseBytes((string)values.Attribute("Bytes")),
                functionID = (int?)values.Attribute("Function") ?? 0,
            };
        }

        /// <summary>
        /// Bytes written apart by blanks, decimal or hexadecimal ("0x1B 49" gives 0x1B, 0x31).
        /// </summary>
        public static byte[] ParseBytes(string text)
        {
            var bytes = new List<byte>();
            foreach (string item in (text ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                bytes.Add(item.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    ? byte.Parse(item.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                    : byte.Parse(item, CultureInfo.InvariantCulture));
            return bytes.ToArray();
        }

        public override string ToString()
        {
            return $"{Name} ({WhoIsMyAssigned}) {rownumber}/{columnnumber} {byteValue}";
        }
    }

    /// <summary>
    /// A level of the key menu: its name, its entries, and what the device is sent to enable
    /// (CommandLevel0) and to hide (CommandLevel00) it.
    /// </summary>
    public class Level
    {
        public Level(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<SequenceElement> Sequences { get; } = new List<SequenceElement>();

        public byte[] CommandLevel0 { get; set; } = new byte[0];

        public byte[] CommandLevel00 { get; set; } = new byte[0];
    }

    /// <summary>
    /// Level numbers as the menu counts them.
    /// </summary>
    public static class IndexHelper
    {
        public static int GetIntFromByte(byte index) => index;

        /// <summary>
        /// The level (counted from 1) a menu index stands for: the index itself, counted from 1 as
        /// the menu starts it at its first level and a key moves it on by its step; past the last
        /// level the last one.
        /// </summary>
        public static byte GetLevelIndex(byte index, int levelCount) => (byte)Math.Max(1, Math.Min(index, levelCount));
    }
}
