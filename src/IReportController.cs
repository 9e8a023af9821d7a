/*
 * Declares how a report view refreshes for a fold direction, which defaults to Both, manages
 * selected samples and returns per-gene values as strings.
 */
namespace ExcelAddIn1
{
    public interface IReportController
    {
        void Update(FoldType foldType = FoldType.Both);
        void SelectSample(string name);
        void AddSelectSample(string name);
        void DelSelectSample(string name);
        void RemoveSelectAllSample();
        string GetNormalizedRCWithGene(string geneSymbol);
        string GetFoldchangeWithGene(string geneSymbol);
    }
}
