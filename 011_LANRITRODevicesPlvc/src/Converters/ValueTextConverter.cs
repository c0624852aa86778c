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
        /// Yields null for any value and parameter.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            return null;
        }


        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Yields null for any key and value.
        /// </summary>
        private string GetText(string valueTextKey, int value)
        {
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
