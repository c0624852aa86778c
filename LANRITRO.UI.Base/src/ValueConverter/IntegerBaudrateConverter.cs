using System;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using log4net;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Converter from integer baud rates to labelled strings: 1000000 gives "1 MBit/s", 500000 gives
    /// "500 kBit/s", 115200 gives "115.2 kBit/s"; a rate below 1000 stays a number. Back, such a
    /// text gives the rate; a number with another word after it is the rate in bit/s ("500000
    /// kbps" gives 500000).
    /// </summary>
    public class IntegerBaudrateConverter : IValueConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IntegerBaudrateConverter));
        /// <summary>
        /// Unit suffixes kept per instance so each converter holds its own labels.
        /// </summary>
        private readonly string indicatorMBit = "MBit/s";
        private readonly string indicatorkBit = "kBit/s";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not int baudrate)
                return null;
            if (baudrate >= 1000000)
                return (baudrate / 1000000.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + indicatorMBit;
            if (baudrate >= 1000)
                return (baudrate / 1000.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + indicatorkBit;
            return baudrate.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parts = value?.ToString().Split(' ') ?? new string[0];
            if (parts.Length == 0 || !double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double rate))
                return null;
            string unit = parts.Length > 1 ? parts[1] : null;
            return (int)Math.Round(unit == indicatorMBit ? rate * 1000000 : unit == indicatorkBit ? rate * 1000 : rate);
        }
    }
}
