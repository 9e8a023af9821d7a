/*
 * Declares layered Venn data sources over a table keyed by PrimaryKey: one variant builds up and
 * down filter expressions, another also builds a GO filter expression, and a third returns up and
 * down ID lists directly.
 */
using System.Collections.Generic;
using System.Data;

namespace ExcelAddIn1
{
    public interface IReportVennController
    {
        string PrimaryKey { get; }
        DataTable GetDataTable();
    }

    public interface IReportVennController_1 : IReportVennController
    {
        string GetUpExpression(string sample, float fvlog2, float normalizedRC, float pValue);
        string GetDnExpression(string sample, float fvlog2, float normalizedRC, float pValue);
    }

    public interface IReportVennController_2 : IReportVennController_1, IReportVennController
    {
        string GetGOFilterExpression(List<string> goList, FilterType type);
    }

    /// <summary>
    /// This variant does not derive from IReportVennController_1, so it has no up or down
    /// expression methods.
    /// </summary>
    public interface IReportVennController_3 : IReportVennController
    {
        string GetGOFilterExpression(List<string> goList, FilterType type);
        List<string> GetUp(string sample, List<string> ids, FilterType type, System.Collections.Hashtable options = null);
        List<string> GetDn(string sample, List<string> ids, FilterType type, System.Collections.Hashtable options = null);
    }
}
