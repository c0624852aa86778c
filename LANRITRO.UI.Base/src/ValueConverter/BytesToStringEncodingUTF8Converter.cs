using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from bytes to text using UTF-8 decoding, and back from text to its UTF-8 bytes.
    /// </summary>
    public class BytesToStringEncodingUTF8Converter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? System.Text.Encoding.UTF8.GetBytes(text) : null;
        }
    }
}
