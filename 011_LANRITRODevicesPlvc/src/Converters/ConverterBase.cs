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

    }
}
