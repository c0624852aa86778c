/*
 * Holds one numeric parameter value with its display text and index, built from a table row by
 * FromDictionary. The comparer sorts such entries by value alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LANRITRO.Base;

namespace LANRITRO.Devices.Plvc.Parameters
{
    [DebuggerDisplay("{Value} {Text}")]
    public sealed class DeviceParameterValueText
    {
        public string Text { get; set; } = "";

        public int Value { get; set; }

        public int Index { get; set; }

        public override string ToString()
        {
            return Value + " " + Text;
        }
        private DeviceParameterValueText()
        {
        }

        public static DeviceParameterValueText FromDictionary(Dictionary<string, object> dict)
        {
            // A null index or value becomes 0, because Convert.ToInt32 maps null to zero, and a
            // string such as "5" is parsed. A null or non-string text becomes empty.
            return new DeviceParameterValueText
            {
                Index = Convert.ToInt32(dict.Get(Key.Index) ?? 0),
                Value = Convert.ToInt32(dict.Get(Key.Value)),
                Text = dict.Get(Key.Text) as string ?? "",
            };
        }
        private static class Key
        {
            public static string Index = "Index";
            public static string Value = "Value";
            public static string Text = "Text";
        }
    }

    /// <summary>
    /// The ordering ignores Index and Text, so entries with equal values compare as 0.
    /// </summary>
    public class DeviceParameterValueTextComparer : IComparer<DeviceParameterValueText>
    {
        public int Compare(DeviceParameterValueText x, DeviceParameterValueText y)
        {
            return x.Value.CompareTo(y.Value);
        }
    }
}
