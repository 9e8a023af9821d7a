using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1
{
    /// <summary>
    /// Worksheet custom properties, where a report keeps its data, and Excel value arrays.
    /// </summary>
    public static class ExcelUtils
    {
        public static object GetProperties(Worksheet sheet, string name)
        {
            foreach (CustomProperty property in sheet.CustomProperties)
            {
                if (property.Name == name)
                    return property.Value;
            }
            return null;
        }

        public static void SetProperties(Worksheet sheet, string name, string value)
        {
            foreach (CustomProperty property in sheet.CustomProperties)
            {
                if (property.Name == name)
                {
                    property.Value = value;
                    return;
                }
            }
            sheet.CustomProperties.Add(name, value);
        }

        /// <summary>
        /// The sheet whose "SheetID" property is sheetId, or null.
        /// </summary>
        public static Worksheet GetWorkSheetByID(Workbook workbook, string sheetId)
        {
            foreach (Worksheet sheet in workbook.Worksheets)
            {
                if (GetProperties(sheet, "SheetID") as string == sheetId)
                    return sheet;
            }
            return null;
        }

        /// <summary>
        /// Range.Value2 of an area, a 1-based object[,], read row by row; empty cells give null.
        /// </summary>
        public static string[] ConvertToStringArray(Array values)
        {
            return values.Cast<object>().Select(value => value?.ToString()).ToArray();
        }
    }
}
