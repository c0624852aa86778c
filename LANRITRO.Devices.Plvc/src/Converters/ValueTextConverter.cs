using LANRITRO.Base;
using System;
using System.Globalization;
using IO = LANRITRO.Devices.IO;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class ValueTextConverter : ConverterBase
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// The text for the raw value in the value-text table named by the parameter; null when the
        /// table has no such value.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null || parameter == null ? null : GetText(parameter.ToString(), raw.Value);
        }


        /// <summary>
        /// The raw value for a text of the table; null for an unknown text.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            if (value == null || parameter == null)
                return null;
            int? raw = GetValue(IO.AllValueTexts.GetKey(parameter.ToString(), value.ToString()), value.ToString());
            return raw == null ? null : (object)(short)raw.Value;
        }
        #endregion

        /// <summary>
        /// The translated text of the table entry with this value.
        /// </summary>
        private string GetText(string valueTextKey, int value)
        {
            foreach (ValueText vt in IO.AllValueTexts.Get(valueTextKey))
            {
                if (vt.Value != value)
                    continue;
                foreach (string name in vt.Names)
                {
                    ObjectId? id = Translation.GetResourceId(name);
                    if (id.HasValue && Translation.TryGetString(id.Value, out vt.NativeName) && !string.IsNullOrEmpty(vt.NativeName))
                        return vt.NativeName;
                }
                return vt.Names.Count > 0 ? vt.Names[0] : null;
            }
            return null;
        }

        /// <summary>
        /// determine device value from displayable string
        /// </summary>
        private int? GetValue(string valueTextKey, string text)
        {
            ValueText vt;
            // An unknown value-text key yields null instead of throwing.
            if (IO.AllValueTexts.TryGetValue(valueTextKey, out vt))
            {
                // Names are tried in order, and the first one with a translation decides the
                // result.
                foreach (string name in vt.Names)
                {
                    // A name with no resource id is skipped, not treated as an error.
                    ObjectId? id = Translation.GetResourceId(name);
                    // TryGetString writes the translated text straight into vt.NativeName, and an
                    // empty translation counts as a miss.
                    if (id.HasValue && Translation.TryGetString(id.Value, out vt.NativeName) && !string.IsNullOrEmpty(vt.NativeName))
                    {
                        return vt.Value;
                    }
                }

                // Reached when no name has a non-empty translation.
                return null;
            }
            return null;
        }
    }
}
