/*
 * Null-tolerant getters for one entry. They chain after TryGet, which returns null on no match, as
 * in data.TryGet(p => p.Id == "x").TryGetValue().
 */
using LANRITRO.ConfigurationData;
using System;
using System.Xml.Linq;

namespace LANRITRO.ConfigurationData.Extensions
{
    public static class DatumExtensions
    {
        public static string TryGetId(this Datum datum)
        {
            if (datum == null) return null;
            return datum.Id;
        }

        public static string TryGetValue(this Datum datum)
        {
            if (datum == null) return null;
            return datum.Value;
        }

        public static string TryGetType(this Datum datum)
        {
            if (datum == null) return null;
            return datum.Type;
        }


    }

}
