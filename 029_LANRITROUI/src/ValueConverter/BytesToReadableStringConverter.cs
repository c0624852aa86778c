using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using log4net;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from byte data to readable text, with a class-wide logger. Convert and ConvertBack
    /// return null for every input.
    /// </summary>
    public class BytesToReadableStringConverter : IValueConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BytesToReadableStringConverter));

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
