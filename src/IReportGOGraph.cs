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
        /// p1 and p2 default to float.MinValue but p3 defaults to NaN; NaN never compares equal to
        /// itself, so test p3 with float.IsNaN.
        /// </summary>
        string GetUpExpression(string sample, float p1 = float.MinValue, float p2 = float.MinValue, float p3 = float.NaN, string go = "");
        string GetDnExpression(string sample, float p1 = float.MinValue, float p2 = float.MinValue, float p3 = float.NaN, string go = "");
        List<string> GetTotalWithGeneSymbol(string go = "");
        List<string> GetUpWithGeneSymbol(string sample, string go = "", System.Collections.Hashtable options = null);
        List<string> GetDnWithGeneSymbol(string sample, string go = "", System.Collections.Hashtable options = null);
    }
}
