/*
 * Defines the enumerations the add-in shares for analysis kind, report source, filter combination
 * and fold direction.
 */
namespace ExcelAddIn1
{
    public enum AnalysisType
    {
        Single,
        Single_One,
        Single_Two,
        Pair,
        Repeat,
        Repeat_One,
        Repeat_Two,
        Extra,
        SingleCell
    }

    // Enums
    public enum ReportType
    {
        TEST, RNA, Array_Agilent, Array_Affymetrix, Array_Antibody, NGS_ChipSeq, NGS_miRNASeq, NGS_RNASeq, NGS_QuantSeq, SingleCell
    }

    public enum ReportEnums
    {
        Max, Min, Sample, Control
    }

    public enum Patterns
    {
        Plus, Minus
    }

    /// <summary>
    /// AND and OR start at 1, so default(FilterType), which is 0, is neither value.
    /// </summary>
    public enum FilterType
    {
        AND = 1,
        OR = 2
    }

    public enum FoldType
    {
        Both, Up, Dn
    }
}
