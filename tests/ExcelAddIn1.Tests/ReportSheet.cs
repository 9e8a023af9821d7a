using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelAddIn1;
using ExcelAddIn1.Reports.Version3;
using Microsoft.Office.Tools;
using Newtonsoft.Json;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// The add-in loaded once on the Excel stand-in, and the sample report workbook opened on it. Workbooks
    /// open with events off: the add-in's WorkbookOpen shows a WPF dialog, which Mono can't run.
    /// </summary>
    public static class ReportSheet
    {
        public static readonly Excel.Application App = new Excel.Application();
        public static readonly ExDEGAAddIn AddIn = AddInRuntime.Load<ExDEGAAddIn>(App);

        public static Excel.Workbook Open(string copyName = null)
        {
            string path = Path.Combine(Path.GetTempPath(), (copyName ?? Guid.NewGuid().ToString("N")) + ".xlsj");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "SampleReport.xlsj"), path, true);
            App.EnableEvents = false;
            try
            {
                var book = App.Workbooks.Open(path);
                new ReportInfo(book).Worksheet.Unprotect("SHEET_PROTECTION_PASSWORD"); // as the add-in does on opening
                return book;
            }
            finally { App.EnableEvents = true; }
        }

        /// <summary>
        /// The report of the open sample, loaded as Report.GenerateReportData loads it (less the HVG groups,
        /// whose colour is WPF's), and registered with the add-in.
        /// </summary>
        public static LoadedReport Load(Excel.Workbook book = null)
        {
            book = book ?? Open();
            var report = new LoadedReport(new ReportInfo(book));
            AddIn.AddReport(book.Name, report);
            return report;
        }

        public static List<int> VisibleDataRows(Excel.Worksheet sheet)
        {
            int last = sheet.UsedRange.Rows.Count;
            return Enumerable.Range(3, last - 2).Where(row => !((Excel.Range)sheet.Cells[row, 1]).EntireRow.Hidden).ToList();
        }
    }

    public class LoadedReport : RNARepeat
    {
        public LoadedReport(ReportInfo ri) : base(ri)
        {
            compareList = JsonConvert.DeserializeObject<List<string>>(ri.SampleList);
            var headers = JsonConvert.DeserializeObject<List<string>>(ri.GetProperties("DataHeaders"));
            table = DictionaryToDataTable.ConvertTo(headers.ToDictionary(h => h, h => JsonConvert.DeserializeObject<List<object>>(ri.GetProperties(h))), "DataTable", false);
            foreach (string name in JsonConvert.DeserializeObject<List<string>>(ri.GeneGroupList))
                geneGroupDict.Add(name, JsonConvert.DeserializeObject<GeneGroupInfo>(ri.GetProperties(name)));
            foreach (string name in JsonConvert.DeserializeObject<List<string>>(ri.GeneGroupList_CT))
                geneGroupDict2.Add(name, JsonConvert.DeserializeObject<GeneGroupInfo2>(ri.GetProperties(name)));
            isOpenSuccessed = true;
        }
    }
}
