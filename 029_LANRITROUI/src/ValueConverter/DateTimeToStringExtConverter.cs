using System;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from DateTime values to strings, in the format the parameter gives, else
    /// "yyyy-MM-dd HH:mm:ss.fff"; back, text the culture reads as a date.
    /// </summary>
    public class DateTimeToStringExtConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is DateTime dateTime ? dateTime.ToString(parameter as string ?? "yyyy-MM-dd HH:mm:ss.fff", culture) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is string text && DateTime.TryParse(text, culture, System.Globalization.DateTimeStyles.None, out DateTime dateTime) ? dateTime : null;
        }
    }
}
