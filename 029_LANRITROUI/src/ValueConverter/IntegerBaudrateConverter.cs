using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using log4net;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from integer baud rates to labelled strings.
    /// </summary>
    public class IntegerBaudrateConverter : IValueConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IntegerBaudrateConverter));
        /// <summary>
        /// Unit suffixes kept per instance so each converter holds its own labels; neither is read
        /// by the shown methods, which return null.
        /// </summary>
        private readonly string indicatorMBit = "MBit/s";
        private readonly string indicatorkBit = "kBit/s";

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
