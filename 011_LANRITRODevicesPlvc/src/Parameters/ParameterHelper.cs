using System.Collections.Generic;
using System.Xml.Linq;
using LANRITRO.Base;
using log4net;

namespace LANRITRO.Devices.Plvc.Parameters
{
    /// <summary>
    /// Helper class for parameters
    /// </summary>
    public class ParameterHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ParameterHelper));

        #region static

        /// <summary>
        /// Returns null for every element, so callers must handle a null list.
        /// </summary>
        public static List<Dictionary<string, object>> Parse(XElement xElement)
        {
            return null;
        }
        #endregion

    }
}
