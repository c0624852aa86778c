using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from integers to bool for bindings. Convert and ConvertBack return null for every
    /// value, including zero.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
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
