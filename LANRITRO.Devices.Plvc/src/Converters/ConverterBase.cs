using System;
using System.Globalization;
using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class ConverterBase : Interfaces.Plvc.IValueConverter
    {
        protected ILog Log;

        /// <summary>
        /// Every converter gets a logger named after its concrete type.
        /// </summary>
        public ConverterBase()
        {
            Log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// True for a value held in a part of the raw word (ConvertBack keeps the rest of the word
        /// read): the parameter's Min and Max bound that value as computed, not the raw word.
        /// </summary>
        public virtual bool RangeIsComputed => false;

        #region IMultiValueConverter Members
        /// <summary>
        /// Default conversion yields null for any input; subclasses override it.
        /// </summary>
        public virtual object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }

        /// <summary>
        /// valueOriginal is the value as read from the device; the default yields null.
        /// </summary>
        public virtual object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// The raw device value: a DeviceDatum hands its Value, anything else is taken as it is.
        /// </summary>
        protected static object GetRaw(object value)
        {
            return value is DeviceDatum datum ? datum.Value : value;
        }

        /// <summary>
        /// A whole number from a number or a text (decimal, or hex after "0x"); null otherwise.
        /// </summary>
        protected static int? ToInt(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case bool b:
                    return b ? 1 : 0;
                case string s:
                    s = s.Trim();
                    if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        return int.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int hex) ? hex : (int?)null;
                    return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;
                case IConvertible c:
                    try
                    {
                        return System.Convert.ToInt32(c, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// A number from a number or a text in the given culture (invariant when none); null
        /// otherwise.
        /// </summary>
        protected static double? ToDouble(object value, CultureInfo culture = null)
        {
            switch (value)
            {
                case null:
                    return null;
                case string s:
                    return double.TryParse(s, NumberStyles.Float, culture ?? CultureInfo.InvariantCulture, out double d) ? d : (double?)null;
                case IConvertible c:
                    try
                    {
                        return System.Convert.ToDouble(c, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        protected static bool? ToBool(object value)
        {
            if (value is string s && bool.TryParse(s, out bool b))
                return b;
            int? i = ToInt(value);
            return i == null ? null : i != 0;
        }

        /// <summary>
        /// The raw word for a whole number, or null when it does not fit a short.
        /// </summary>
        protected static object ToShort(double value)
        {
            return value < short.MinValue || value > short.MaxValue ? null : (object)(short)value;
        }

        /// <summary>
        /// The original raw word with the mask bits set or cleared.
        /// </summary>
        protected static object SetBits(bool? set, object valueOriginal, object mask)
        {
            int? bits = ToInt(mask);
            if (set == null || bits == null)
                return null;
            int original = ToInt(GetRaw(valueOriginal)) ?? 0;
            return unchecked((short)(set.Value ? original | bits.Value : original & ~bits.Value));
        }

        /// <summary>
        /// The original raw word with the byte at the given shift (0 low, 8 high) replaced; null
        /// for a value outside 0 to 255.
        /// </summary>
        protected static object SetByte(object value, object valueOriginal, int shift)
        {
            int? b = ToInt(value);
            if (b == null || b < 0 || b > 0xFF)
                return null;
            int original = ToInt(GetRaw(valueOriginal)) ?? 0;
            return unchecked((short)(original & ~(0xFF << shift) | b.Value << shift));
        }

        #endregion
    }
}
