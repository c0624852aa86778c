using log4net;
using System.Collections.Generic;

namespace LANRITRO.PlugIn
{
    public class Discovery
    {
        /// <summary>
        /// There is one logger for the Discovery type, shared by both overloads.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Discovery));

        /// <summary>
        /// This overload takes several folders and returns a list of add-ons.
        /// </summary>
        public static List<IIsVisualToolPlugIn> Get(string[] paths)
        { return null; }

        /// <summary>
        /// This overload takes a single folder.
        /// </summary>
        public static IIsVisualToolPlugIn Get(string path)
        {
            return null;
        }
    }
}
