using System.Data;
using System.Text;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// contains Extensions for DataTable
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// Gets a Collection with Columnnames starting with the given StartingString(s)
        /// </summary>
        /// <param name="dataTable">source DataTable</param>
        /// <param name="StartingWith">StartingString(s)</param>
        /// <param name="RemoveStartingMarker">If true, the StartingString get removed</param>
        /// <exception cref="ArgumentNullException"/>
        /// <returns>list of Columnnames matching the given Startingstring(s)</returns>
        public static List<string> GetColumnNamesStartingWith(this DataTable dataTable, string[] StartingWith, bool RemoveStartingMarker = false)
        {
            if (dataTable is null)
                throw new ArgumentNullException(nameof(dataTable), "source DataTable is null!");
            if (StartingWith is null)
                throw new ArgumentNullException(nameof(StartingWith), "StartingWith string is null!");
            // Null prefixes are rejected up front, because StartsWith(null) would throw partway
            // through the loop.
            if (StartingWith.Any(element => element is null))
                throw new ArgumentNullException(nameof(StartingWith), "an element is null");
            List<string> hits = new();
            // A column is added at most once: the break after the first matching prefix skips its
            // remaining prefixes.
            foreach (DataColumn item in dataTable.Columns)
                foreach (string itemS in StartingWith)
                    if (item.ColumnName.StartsWith(itemS))
                        if (RemoveStartingMarker)
                        {
                            // e.g. column "pre_Name" with prefix "pre_" gives "Name".
                            string newHit = item.ColumnName[itemS.Length..];
                            // After stripping, different columns can give the same name (e.g.
                            // "a_X" and "b_X" with prefixes "a_" and "b_"); only the first is
                            // kept.
                            if (hits.Contains(newHit))
                                break;
                            hits.Add(newHit);
                            break;
                        }
                        else
                        {
                            hits.Add(item.ColumnName);
                            break;
                        }
            return hits;
        }

        /// <summary>
        /// Gets a Collection with Columnnames starting with the given StartingString
        /// </summary>
        /// <param name="dataTable">source DataTable</param>
        /// <param name="StartingWith">StartingString</param>
        /// <param name="RemoveStartingMarker">If true, the StartingString get removed</param>
        /// <exception cref="ArgumentNullException"/>
        /// <returns>list of Columnnames matching the given Startingstring</returns>
        public static List<string> GetColumnNamesStartingWith(this DataTable dataTable, string StartingWith, bool RemoveStartingMarker = false)
        {
            if (dataTable is null)
                throw new ArgumentNullException(nameof(dataTable), "source DataTable is null!");
            if (StartingWith is null)
                throw new ArgumentNullException(nameof(StartingWith), "StartingWith string is null!");
            List<string> hits = new();
            foreach (DataColumn item in dataTable.Columns)
                if (item.ColumnName.StartsWith(StartingWith))
                    if (RemoveStartingMarker)
                        hits.Add(item.ColumnName[StartingWith.Length..]);
                    else
                        hits.Add(item.ColumnName);
            return hits;
        }

        /// <summary>
        /// Writes a Csv with typed Columnnames: {name};{name}\n{type};{type}\n{data};{data}....
        /// </summary>
        /// <param name="dataTable">source Datatable</param>
        /// <param name="path">target path</param>
        /// <exception cref="ArgumentNullException"/>
        public static void WriteTypedCsv(this DataTable dataTable, string path)
        {
            // Only the path is checked here; the table is checked by the stream overload.
            Generics.ThrowIfNull(path, nameof(path));
            using FileStream stream = new(path, FileMode.Create, FileAccess.Write, FileShare.Write);
            // Uses the defaults ";" and UTF-8; the file stream is disposed when this method
            // returns.
            WriteTypedCsv(dataTable, stream);
        }

        /// <summary>
        /// Writes a Csv with typed Columnnames: {name};{name}\n{type};{type}\n{data};{data}....
        /// </summary>
        /// <param name="dataTable">source Datatable</param>
        /// <param name="stream">target stream</param>
        /// <param name="delimiter">column delimiter</param>
        /// <param name="encoding">encoding for filecontent, if null UTF8 will be used</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public static void WriteTypedCsv(this DataTable dataTable, Stream stream, string delimiter = ";", Encoding? encoding = null)
        {
            Generics.ThrowIfNull(dataTable, nameof(dataTable));
            Generics.ThrowIfNull(delimiter, nameof(delimiter));
            Generics.ThrowIfNull(stream, nameof(stream));
            // Checked before anything is written, so a read-only stream is left untouched.
            if (!stream.CanWrite)
                throw new ArgumentException("Stream needs to be writeable!", nameof(stream));

            encoding ??= Encoding.UTF8;

            // Names that contain the delimiter are quoted; types are written as full names such as
            // "System.Int32", so a reader can rebuild the column types.
            IEnumerable<(string Name, string Type)> columns = dataTable.Columns.Cast<DataColumn>().Select(g => ((string, string))new((g.ColumnName.Contains(delimiter) ? $"\"{g.ColumnName}\"" : g.ColumnName),g.DataType.FullName));
            
            using StreamWriter sw = new(stream, encoding, 1024, true);
            // The writer is created with leaveOpen set to true, so disposing it leaves the
            // caller's stream open.
            sw.NewLine= Environment.NewLine;
            sw.WriteLine(columns.StringJoin(g => g.Name, delimiter));
            // The type row ends without a line break because each data row starts with one, so the
            // output never ends in a newline; an empty table ends after the type row.
            sw.Write(columns.StringJoin(g => g.Type, delimiter));
            foreach (DataRow row in dataTable.Rows)
            {
                sw.WriteLine();
                // Null and DBNull both format as an empty string here; values containing the
                // delimiter are quoted.
                IEnumerable<string> values = row.ItemArray.Select(g => $"{g}".Contains(delimiter) ? $"\"{g}\"" : $"{g}");
                sw.Write(string.Join(delimiter, values));
            }
            // Flushed before rewinding so all buffered bytes are in the stream.
            sw.Flush();
            // Rewound so the caller can read the result straight away; this requires a seekable
            // stream, and setting Position on a non-seekable one throws.
            stream.Position=0;
        }
    }
}
