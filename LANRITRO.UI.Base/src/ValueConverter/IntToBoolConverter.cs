using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from integers to bool for bindings: zero is false, any other value true; back,
    /// true is 1 and false 0.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int number && number != 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? 1 : 0;
        }
    }
}
