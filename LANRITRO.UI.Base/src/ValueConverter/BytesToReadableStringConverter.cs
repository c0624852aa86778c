using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using log4net;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from byte data to readable text: printable ASCII bytes as their characters, every
    /// other byte as &lt;XX&gt; in hex, e.g. 41 0D 42 gives "A&lt;0D&gt;B".
    /// </summary>
    public class BytesToReadableStringConverter : IValueConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BytesToReadableStringConverter));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BytesToReadableStringWithLinebreakConverter.ToReadable(value, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
