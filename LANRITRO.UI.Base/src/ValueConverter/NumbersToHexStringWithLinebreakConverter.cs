using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Hex-string converter as NumbersToHexStringConverter that breaks a sequence of bytes into lines
    /// of 16 bytes, or of as many as the parameter gives (ToHexStringWithLineBreak).
    /// </summary>
    public class NumbersToHexStringWithLinebreakConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is IEnumerable<byte> numbers
                ? numbers.ToHexStringWithLineBreak(parameter == null ? 16 : System.Convert.ToUInt32(parameter))
                : NumbersToHexStringConverter.ToHex(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
