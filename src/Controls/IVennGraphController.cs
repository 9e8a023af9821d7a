/*
 * Lets a Venn graph take its model and filter region genes.
 */
namespace ExcelAddIn1.Controls
{
    internal interface IVennGraphController
    {
        void SetModel(IVennDiagramModel model);

        void FilterAllRegionGenes();
    }
}
