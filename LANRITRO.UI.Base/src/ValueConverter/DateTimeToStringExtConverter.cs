using System;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using LANRITRO.Base.ExtensionMethods;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from DateTime values to strings, as the project shows a time (ToStringExt,
    /// "HH:mm:ss.fff"); back, text the culture reads as a date.
    /// </summary>
    public class DateTimeToStringExtConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is DateTime dateTime ? dateTime.ToStringExt() : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is string text && DateTime.TryParse(text, culture, System.Globalization.DateTimeStyles.None, out DateTime dateTime) ? dateTime : null;
        }
    }
}
