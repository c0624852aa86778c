using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Hex-string converter as NumbersToHexStringConverter that breaks a sequence into lines of 16
    /// bytes, or of as many as the parameter gives.
    /// </summary>
    public class NumbersToHexStringWithLinebreakConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ToHex(value, parameter == null ? 16 : System.Convert.ToInt32(parameter));
        }

        /// <summary>
        /// A sequence of bytes as two hex digits each (a line break after every perLine bytes, none
        /// for 0), any other integer as 0x and its hex digits; null for anything else.
        /// </summary>
        internal static string ToHex(object value, int perLine)
        {
            if (value is System.Collections.Generic.IEnumerable<byte> bytes)
            {
                var text = new System.Text.StringBuilder();
                int count = 0;
                foreach (byte b in bytes)
                {
                    if (count > 0)
                        text.Append(perLine > 0 && count % perLine == 0 ? Environment.NewLine : " ");
                    text.Append(b.ToString("X2"));
                    count++;
                }
                return text.ToString();
            }
            if (value is ulong big)
                return "0x" + big.ToString("X");
            if (value is byte or sbyte or short or ushort or int or uint or long)
                return "0x" + System.Convert.ToInt64(value).ToString("X");
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
