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
    /// namespace explicitly. A number becomes a GridLength of that many pixels, and back.
    /// </summary>
    public class GridLengthConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is double length ? new GridLength(length) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is GridLength gridLength ? gridLength.Value : null;
        }
    }
}
