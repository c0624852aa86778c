using System;
using System.Collections.Generic;
using System.Data;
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
        /// Reads a table written as DataSet XML with its schema inline: one dictionary per row,
        /// column name to typed value, an absent value as null.
        /// </summary>
        public static List<Dictionary<string, object>> Parse(XElement xElement)
        {
            var dataSet = new DataSet();
            using (var reader = xElement.CreateReader())
                dataSet.ReadXml(reader, XmlReadMode.ReadSchema);

            var list = new List<Dictionary<string, object>>();
            foreach (DataTable table in dataSet.Tables)
                foreach (DataRow row in table.Rows)
                {
                    var dict = new Dictionary<string, object>();
                    foreach (DataColumn column in table.Columns)
                        dict.Add(column.ColumnName, row[column] is DBNull ? null : row[column]);
                    list.Add(dict);
                }
            return list;
        }
        #endregion

    }
}
