using System.Collections.Generic;
using System.Linq;
using LANRITRO.Base;
using LANRITRO.Devices.Plvc.Parameters;

namespace LANRITRO.Devices.IO
{
    /// <summary>
    /// The value-text tables of the catalogue (e.g. CAN baud rates, error codes): each entry is
    /// keyed by its table and text, and its text is registered for translation.
    /// </summary>
    public static class AllValueTexts
    {
        private static readonly object locker = new object();
        private static readonly Dictionary<string, ValueText> all = new Dictionary<string, ValueText>();
        private static readonly Dictionary<string, List<ValueText>> tables = new Dictionary<string, List<ValueText>>();

        public static string GetKey(string table, string text) => table + "." + text;

        /// <summary>
        /// Replaces the table with the given rows.
        /// </summary>
        public static void Set(string table, IEnumerable<DeviceParameterValueText> rows)
        {
            lock (locker)
            {
                if (tables.TryGetValue(table, out List<ValueText> old))
                    foreach (ValueText vt in old)
                        all.Remove(GetKey(table, vt.Names[0]));
                var list = new List<ValueText>();
                foreach (DeviceParameterValueText row in rows.OrderBy(r => r.Index))
                {
                    var vt = new ValueText { Value = row.Value, Names = { row.Text } };
                    Translation.Set(row.Text, row.Text);
                    all[GetKey(table, row.Text)] = vt;
                    list.Add(vt);
                }
                tables[table] = list;
            }
        }

        public static bool TryGetValue(string key, out ValueText valueText)
        {
            lock (locker)
                return all.TryGetValue(key, out valueText);
        }

        /// <summary>
        /// The entries of a table in table order; empty for an unknown table.
        /// </summary>
        public static List<ValueText> Get(string table)
        {
            lock (locker)
                return tables.TryGetValue(table, out List<ValueText> list) ? new List<ValueText>(list) : new List<ValueText>();
        }
    }
}
