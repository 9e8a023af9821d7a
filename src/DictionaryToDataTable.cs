using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ExcelAddIn1
{
    /// <summary>
    /// Builds a report table from its columns: one list of values per header, all of the same length.
    /// </summary>
    public static class DictionaryToDataTable
    {
        /// <summary>
        /// A column whose values are all numbers (or empty) becomes a double column, unless keepText
        /// asks for text; every other column is text. Empty values become DBNull.
        /// </summary>
        public static DataTable ConvertTo(Dictionary<string, List<object>> columns, string tableName, bool keepText)
        {
            DataTable table = new DataTable(tableName);
            foreach (var column in columns)
            {
                bool numeric = !keepText && column.Value.All(value => value == null || value is long || value is int || value is double || value is float || value is decimal);
                table.Columns.Add(column.Key, numeric ? typeof(double) : typeof(string));
            }
            int count = columns.Count == 0 ? 0 : columns.Values.Max(values => values.Count);
            for (int i = 0; i < count; i++)
            {
                DataRow row = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    var values = columns[column.ColumnName];
                    object value = i < values.Count ? values[i] : null;
                    if (value != null)
                        row[column] = column.DataType == typeof(double) ? Convert.ToDouble(value) : (object)value.ToString();
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
