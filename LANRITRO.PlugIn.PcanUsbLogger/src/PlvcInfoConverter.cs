/*
 * Cleans text for display: null becomes empty, NUL and ÿ characters become spaces, and the ends
 * are trimmed. Only the first underscore is doubled, so WPF shows it rather than taking it as an
 * access key, and ConvertBack returns the value unchanged.
 */
using LANRITRO.Base.ExtensionMethods;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace LANRITRO.PlugIn.PcanUsbLogger
{
    public class PlvcInfoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString() ?? "";
            var rplChars = text.TryReplace('\0', ' ').TryReplace('ÿ', ' ').Trim();
            var underscore = new Regex("_");
            // Example: "a_b_c" becomes "a__b_c".
            return underscore.Replace(rplChars, "__", 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
