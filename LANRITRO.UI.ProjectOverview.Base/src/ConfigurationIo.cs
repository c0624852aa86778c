using System.Collections.Generic;
using System.Linq;
using LANRITRO.ConfigurationData;

namespace LANRITRO.UI.ProjectOverview
{
    /// <summary>
    /// The configuration data (Datum) of devices by their unique index, and the XML names of a
    /// Datum.
    /// </summary>
    public class ConfigurationIo
    {
        public static readonly string DATUM = "Datum";
        public static readonly string TYPE = "Type";
        public static readonly string ID = "Id";
        public static readonly string VALUE = "Value";

        private readonly Dictionary<string, Data> dict = new Dictionary<string, Data>();

        /// <summary>
        /// The data of the unique index; an index not configured gives empty data.
        /// </summary>
        public Data this[string uniqueIndex]
        {
            get { lock (dict) return uniqueIndex != null && dict.TryGetValue(uniqueIndex, out Data data) ? data : new Data(); }
            set { lock (dict) dict[uniqueIndex] = value; }
        }

        /// <summary>
        /// The data that holds a Datum of the type.
        /// </summary>
        public List<Data> GetDataOfType(string type)
        {
            lock (dict)
                return dict.Values.Where(p => p.Any(d => d.Type == type)).ToList();
        }
    }
}
