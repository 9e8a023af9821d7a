using System;
using Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1
{
    /// <summary>
    /// A workbook as the add-in sees it: the report sheet (the one whose "SheetID" property is "Report")
    /// and the custom properties that describe it. A workbook without such a sheet is no report.
    /// </summary>
    public class ReportInfo
    {
        public const string Company = "lordalor";
        public const string LastVersion = "4.0";

        public ReportInfo(Workbook workbook)
        {
            Workbook = workbook;
            Worksheet = ExcelUtils.GetWorkSheetByID(workbook, "Report");
        }

        public Workbook Workbook { get; private set; }
        public Worksheet Worksheet { get; private set; }

        public string Version { get { return GetProperties("Version"); } }
        public ReportType ReportType { get { return (ReportType)Enum.Parse(typeof(ReportType), GetProperties("ReportType")); } }
        public AnalysisType AnalysisType { get { return (AnalysisType)Enum.Parse(typeof(AnalysisType), GetProperties("AnalysisType")); } }
        public string SampleList { get { return GetProperties("SampleList"); } }
        public string GeneGroupList { get { return GetProperties("GeneGroupList"); } }
        public string GeneGroupList_CT { get { return GetProperties("GeneGroupList_CT"); } }
        public string GeneGroupList_HVG { get { return GetProperties("GeneGroupList_HVG"); } }
        public string JSONDataTable { get { return GetProperties("DataTable"); } }

        /// <summary>
        /// Only the company's own report sheets are handled.
        /// </summary>
        public bool IsLORDALOR()
        {
            return Worksheet != null && GetProperties("Company") == Company;
        }

        /// <summary>
        /// True when the report is already at the last version, so it is read, not updated.
        /// </summary>
        public bool IsLUVCheck()
        {
            return Version == LastVersion;
        }

        public string GetProperties(string name)
        {
            return ExcelUtils.GetProperties(Worksheet, name) as string;
        }

        public void SetProperties(string name, string value)
        {
            ExcelUtils.SetProperties(Worksheet, name, value);
        }
    }
}
