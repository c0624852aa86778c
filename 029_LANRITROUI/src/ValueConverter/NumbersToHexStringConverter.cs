using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from numbers to hex strings: one integer gives 0x and its hex digits, e.g. 26 gives
    /// "0x1A"; a sequence of bytes gives two digits each, separated by spaces, e.g. "1A 2B".
    /// </summary>
    public class NumbersToHexStringConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return NumbersToHexStringWithLinebreakConverter.ToHex(value, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
