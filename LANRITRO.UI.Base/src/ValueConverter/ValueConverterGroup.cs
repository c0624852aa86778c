using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LANRITRO.UI.ValueConverter
{
    /// <summary>
    /// Chains converters in list order, so the order in which items are added decides the result.
    /// </summary>
    public class ValueConverterGroup : List<IValueConverter>, IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Aggregate is seeded with the input value, so an empty group returns it unchanged; each
            // converter gets what the one before it gave.
            return this.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        /// <summary>
        /// Reverse conversion runs the chain backwards, last converter first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Enumerable.Reverse(this).Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }
}
