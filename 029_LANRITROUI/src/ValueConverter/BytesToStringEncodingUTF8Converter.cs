using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from bytes to text using UTF-8 decoding. As written, Convert and ConvertBack
    /// return null for every input.
    /// </summary>
    public class BytesToStringEncodingUTF8Converter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
