using System;
using System.Collections.Generic;

namespace LANRITRO.Configuration.Operation.Int
{
    /// <summary>
    /// Reads the ListOfKeyAndValues text of a configuration file.
    /// </summary>
    public static class Parse
    {
        /// <summary>
        /// Each non-blank line gives one dictionary of its "key=value" pairs, separated by ';'.
        /// Keys and values are trimmed and values stay strings; a later key overwrites an earlier
        /// one. A pair without '=' throws FormatException.
        /// </summary>
        public static List<Dictionary<string, object>> MultiDictionaryFromMultiLine(string content)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();

            foreach (string line in content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();

                foreach (string pair in line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int index = pair.IndexOf('=');
                    if (index < 0)
                    {
                        if (pair.Trim().Length == 0)
                            continue;
                        throw new FormatException(String.Format("Expected key=value, found: {0}", pair));
                    }
                    dict[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
                }
                if (dict.Count > 0)
                {
                    rows.Add(dict);
                }
            }
            return rows;
        }
    }
}
