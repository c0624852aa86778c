using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Byte-to-text converter as BytesToReadableStringConverter that also breaks the output into
    /// lines after each line feed byte (0x0A).
    /// </summary>
    public class BytesToReadableStringWithLinebreakConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ToReadable(value, true);
        }

        /// <summary>
        /// Bytes (byte[] or any sequence of bytes) as readable text; null for anything else.
        /// </summary>
        internal static string ToReadable(object value, bool lineBreaks)
        {
            if (value is not System.Collections.Generic.IEnumerable<byte> bytes)
                return null;

            var text = new System.Text.StringBuilder();
            foreach (byte b in bytes)
            {
                if (b >= 0x20 && b < 0x7F)
                    text.Append((char)b);
                else
                    text.Append('<').Append(b.ToString("X2")).Append('>');
                if (lineBreaks && b == 0x0A)
                    text.Append(Environment.NewLine);
            }
            return text.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
