using System;
using System.Globalization;

namespace LANRITRO.Devices.Plvc.Converters
{
    public class NodeIdConverter : ConverterBase
    {
        public override bool RangeIsComputed => true;

        #region IMultiValueConverter Members

        /// <summary>
        /// The CAN node id held in the low seven bits of the raw value.
        /// </summary>
        public override object Convert(object value, object parameter, CultureInfo culture = null)
        {
            int? raw = ToInt(GetRaw(value));
            return raw == null ? null : (object)(raw.Value & 0x7F);
        }


        /// <summary>
        /// A node id 1 to 127 into the low seven bits of the original value; null outside that range.
        /// </summary>
        public override object ConvertBack(object value, object valueOriginal, object parameter, CultureInfo culture = null)
        {
            int? nodeId = ToInt(value);
            if (nodeId == null || nodeId < 1 || nodeId > 127)
                return null;
            return (short)((ToInt(GetRaw(valueOriginal)) ?? 0) & ~0x7F | nodeId.Value);
        }
        #endregion

    }
}
