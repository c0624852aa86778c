using System;
using System.Windows;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using LANRITRO.Base;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from bool to Visibility for bindings: true is Visible, anything else Collapsed;
    /// back, Visible is true.
    /// </summary>
    public class BoolVisibilityConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Visibility.Visible : Visibility.Collapsed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility v && v == Visibility.Visible;
        }
    }
}
