using System.Collections.Generic;
using System.Data;

namespace ExcelAddIn1
{
    public interface IReportGOGraph
    {
        string PrimaryKey { get; }
        List<string> QuickGos { get; }
        List<string> CellType { get; }
        List<string> HVG { get; }

        DataTable GetDataTable();
        string GetTotalExpression(string go = "");
        /// <summary>
        /// foldChange and normalizedRC default to float.MinValue but pValue defaults to NaN; NaN never compares equal to
        /// itself, so test pValue with float.IsNaN.
        /// </summary>
        string GetUpExpression(string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN, string go = "");
        string GetDnExpression(string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN, string go = "");
        List<string> GetTotalWithGeneSymbol(string go = "");
        List<string> GetUpWithGeneSymbol(string sample, string go = "", System.Collections.Hashtable options = null);
        List<string> GetDnWithGeneSymbol(string sample, string go = "", System.Collections.Hashtable options = null);
    }
}
