/*
 * Lookup helpers for any sequence of Datum that return null, rather than an empty entry or an
 * exception, when nothing matches or a value does not parse.
 */
using LANRITRO.ConfigurationData;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LANRITRO.ConfigurationData.Extensions
{

    public static class DataExtensions
    {

        /// <summary>
        /// Returns the first match in enumeration order, or null when none matches.
        /// </summary>
        public static Datum TryGet(this IEnumerable<Datum> data, Func<Datum, bool> predicate)
        {
            foreach (var datum in data) {
                if (predicate(datum)) return datum;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list, never null, when nothing matches.
        /// </summary>
        public static List<Datum> TryGetAll(this IEnumerable<Datum> data, Func<Datum, bool> predicate)
        {
            List<Datum> result = new List<Datum>();
            foreach (var datum in data) {
                if (predicate(datum)) result.Add(datum);
            }
            return result;
        }

        public static double? TryGetDouble(this IEnumerable<Datum> data, Func<Datum, bool> predicate)
        {
            var datum = data.TryGet(predicate);
            if (datum == null) return null;
            // Double.TryParse uses the current culture, so whether "1.5" parses depends on the
            // machine's decimal separator. A null value fails and yields null.
            if (!Double.TryParse(datum.Value, out double result)) return null;
            return result;
        }

        public static double? TryGetDouble(this IEnumerable<Datum> data, string type, string id)
        {
            // Only the first entry with this type and id is tried. If it does not parse, later
            // duplicates are not considered.
            var datum = data.TryGet(p => p.Type == type && p.Id == id);
            if (datum == null) return null;
            if (!Double.TryParse(datum.Value, out double result)) return null;
            return result;
        }

        public static int? TryGetInt(this IEnumerable<Datum> data, Func<Datum, bool> predicate)
        {
            var datum = data.TryGet(predicate);
            if (datum == null) return null;
            if (!Int32.TryParse(datum.Value, out int result)) return null;
            return result;
        }

        public static int? TryGetInt(this IEnumerable<Datum> data, string type, string id)
        {
            var datum = data.TryGet(p => p.Type == type && p.Id == id);
            if (datum == null) return null;
            // A value such as "3.0" or one beyond the Int32 range fails and yields null.
            if (!Int32.TryParse(datum.Value, out int result)) return null;
            return result;
        }

    }

}
