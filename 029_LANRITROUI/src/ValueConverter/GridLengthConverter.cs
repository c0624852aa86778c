using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Shares its simple name with System.Windows.GridLengthConverter, so XAML must map this
    /// namespace explicitly. Both directions return null.
    /// </summary>
    public class GridLengthConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
