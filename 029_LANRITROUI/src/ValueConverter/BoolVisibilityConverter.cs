using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using LANRITRO.Base;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from bool to Visibility for bindings. As written, both directions return null for
    /// every input.
    /// </summary>
    public class BoolVisibilityConverter : IValueConverter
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
