/*
 * Exposes a report's identity, analysis types, settable fold-change, normalized-count and p-value
 * thresholds, read-only up and down fold-changes, samples and filter lists.
 */
namespace ExcelAddIn1
{
    public interface IReportProperties
    {
        string Company { get; }
        string SheetID { get; }

        string[] AnalysisType { get; }

        float Foldchange { get; set; }
        float UPFoldchange { get; }
        float DNFoldchange { get; }

        float NormalizedRC { get; set; }

        float pValue { get; set; }

        // Sample
        string[] Samples { get; }

        // Filters
        string[] QuickGos { get; }
        string[] CellType { get; }
        string[] HVG { get; }
    }
}
