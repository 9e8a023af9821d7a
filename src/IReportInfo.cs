/*
 * Supplies titles, selectable value lists and default indexes for the fold-change, NRC and p-value
 * controls, plus the gene graph title.
 */
namespace ExcelAddIn1
{
    public interface IReportInfo
    {
        string FC_Title_Values { get; }
        string[] FC_Values { get; }
        int Default_FC_Index { get; }

        string B_Controller_Title { get; }
        string[] NRC_Values { get; }
        int Default_NRC_Index { get; }

        string C_Controller_Title { get; }
        string[] PV_Values { get; }
        int Default_PV_Index { get; }

        string GeneGraphTitle { get; }
    }
}
