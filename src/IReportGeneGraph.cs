/*
 * Supplies comparisons, axis titles, per-key fold-change and expression strings, and an error
 * message for a gene graph.
 */
using System.Collections.Generic;

namespace ExcelAddIn1
{
    public interface IReportGeneGraph
    {
        List<string> Compares { get; }
        Dictionary<string, string> AxisYTitle { get; }

        string GetFoldchange(string key);
        string GetExpressionValue(string key);

        string ErrorMassage { get; }
    }
}
