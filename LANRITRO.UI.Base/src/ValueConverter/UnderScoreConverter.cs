using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter for text containing underscores: each underscore is doubled, so a label shows it
    /// instead of taking it as an access key; back, doubled underscores become single again.
    /// </summary>
    public class UnderScoreConverter : IValueConverter
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as string)?.Replace("_", "__");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return (value as string)?.Replace("__", "_");
        }

        #endregion
    }
}
