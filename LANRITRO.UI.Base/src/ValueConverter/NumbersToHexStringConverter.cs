using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from numbers to hex strings, in the project's hex text (ToHexString): one integer
    /// gives 0x and its hex digits, e.g. a byte 26 gives "0x1A"; a sequence of bytes gives each so,
    /// separated by spaces, e.g. "0x1A 0x2B".
    /// </summary>
    public class NumbersToHexStringConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ToHex(value);
        }

        /// <summary>
        /// A byte, short, ushort, int or uint, or a sequence of bytes, as ToHexString gives it; null
        /// for anything else.
        /// </summary>
        internal static string ToHex(object value)
        {
            switch (value)
            {
                case byte number: return number.ToHexString();
                case short number: return number.ToHexString();
                case ushort number: return number.ToHexString();
                case int number: return number.ToHexString();
                case uint number: return number.ToHexString();
                case IEnumerable<byte> numbers: return numbers.ToHexString();
                default: return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
