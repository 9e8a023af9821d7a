/*
 * Drives the DE pane's view models against copies of the sample report workbook and checks what
 * reaches the report, its UserInfo or its table. The filter test uses a report subclass that keeps
 * the expression it is given, then runs that expression itself with DataTable.Select. The export
 * test calls the private fold-change colouring method by reflection on a small table. The
 * gene-graph tests read expression and fold-change values by row ID. Most tests open a fresh copy
 * of the workbook, so no test's changes carry into another.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ExcelAddIn1.Code;
using ExcelAddIn1.ViewModel;
using Xunit;

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// The DE pane's data filter, exports and gene graph, as far as Mono runs them. Report.Filter and
    /// FilterWithKey(string[]) read DataRow's ObjectID, which Mono lacks: the filter's report records the
    /// expression it is given instead, and no test filters the sheet to a list of keys.
    /// </summary>
    public class DataFilterTests
    {
        /// <summary>
        /// Keeps the expression instead of filtering the sheet, so the test can check that no
        /// filter has run yet and later evaluate the expression against the report's own table.
        /// </summary>
        class ExpressionReport : LoadedReport
        {
            public string Expression;
            public ExpressionReport(ReportInfo ri) : base(ri) { }
            public override void Filter(string expression) { Expression = expression; }
        }

        [Fact]
        public void FilterPutsTheChosenThresholdsAndSamplesIntoTheReport()
        {
            var book = ReportSheet.Open();
            var report = new ExpressionReport(new ReportInfo(book));
            // The report is registered with the add-in before the view model is created, because
            // the assertions below expect the view model's changes to land on this report.
            ReportSheet.AddIn.AddReport(book.Name, report);
            var filter = new DataFilterViewModel();

            // After FilterNoData, setting the thresholds alone should only change the report's
            // values: all 20 data rows stay visible and Filter is not called.
            report.FilterNoData();
            filter.FoldValue = "3";
            filter.ReadValue = "2";
            // pValue is never set by the test, so 0.05 is the value the report already holds.
            Assert.Equal(new[] { 3f, 2f, 0.05f }, new[] { report.Foldchange, report.NormalizedRC, report.pValue });
            Assert.Equal(20, ReportSheet.VisibleDataRows(report.Sheet).Count);
            Assert.Null(report.Expression);

            // Once the type is Up and two samples are ticked, the ticks reach UserInfo as the
            // compare names T1/C and T2/C, and Filter has been called.
            filter.Type = (int)FoldType.Up;
            filter.Samples[0].IsSelected = true;
            filter.Samples[1].IsSelected = true;
            Assert.Equal(new[] { "T1/C", "T2/C" }, report.UserInfo.FilterSamples);
            Assert.Equal(new[] { 3f, 2f, 0.05f }, new[] { report.UserInfo.FoldValue, report.UserInfo.ReadValue, report.UserInfo.PValue });
            Assert.Equal(2, report.SelectedSampleCount);
            // Running the captured expression over the report's table returns only the rows with
            // IDs 8 and 12, the rows that pass these Up thresholds for the ticked compares.
            Assert.Equal(new object[] { "8", "12" }, report.GetDataTable().Select(report.Expression).Select(r => r["ID"]));

            // UnSelectAll clears the ticks in the pane and also empties the report's
            // selected-sample count and FilterSamples.
            filter.UnSelectAll();
            Assert.DoesNotContain(filter.Samples, s => s.IsSelected);
            Assert.Equal(0, report.SelectedSampleCount);
            Assert.Empty(report.UserInfo.FilterSamples);
        }

        [Fact]
        public void ExportOffersComparesOrSamplesAndTurnsFoldChangesIntoKeggColours()
        {
            ReportSheet.Load();
            var export = new HeatmapViewModel();
            // The export lists compare names by default. Switching to ReadCount lists the sample
            // names instead, and IsSelectAll then ticks every one of them.
            Assert.Equal(new[] { "T1/C", "T2/C" }, export.ExportElements.Select(e => e.Name));
            export.Type = (int)HeatmapViewModel.TYPE.ReadCount;
            export.IsSelectAll = true;
            Assert.Equal(new[] { "C", "T1", "T2" }, export.ExportElements.Select(e => e.Name));
            Assert.All(export.ExportElements, e => Assert.True(e.IsSelected));

            // A one-column table of fold values from 9 down to 0.1 is passed to the private
            // CalculateFoldchange2, which rewrites each cell in place as a colour string.
            var table = new DataTable();
            table.Columns.Add("T1/C", typeof(double));
            foreach (double fold in new[] { 9, 3, 1, 0.3, 0.1 })
                table.Rows.Add(fold);
            typeof(HeatmapViewModel).GetMethod("CalculateFoldchange2", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(export, new object[] { table });
            // 9 and 3 become the two red shades and 0.3 and 0.1 the two blue shades, with the
            // larger change either way getting the stronger shade; 1 becomes ".".
            Assert.Equal(new object[] { "#FF0000,black", "#FF6347,black", ".", "#87CEEB,black", "#1E90FF,black" }, table.AsEnumerable().Select(r => r[0]));
        }

        [Fact]
        public void ExportWithNoReportOpenHasNothingTicked()
        {
            // A workbook is opened but no report is registered for it, so a new export view model
            // has nothing ticked.
            ReportSheet.Open();
            Assert.False(new HeatmapViewModel().IsSelectedElement());
        }

        [Fact]
        public void GeneSearchTellsItsViewOfANewKeyword()
        {
            var search = new GeneSearchViewModel();
            var changed = new List<string>();
            // Records every PropertyChanged name, so that one assignment must raise exactly one
            // notification, for KeySearch.
            search.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            search.KeySearch = "TP53";
            Assert.Equal(new[] { "KeySearch" }, changed);
        }

        [Fact]
        public void GeneGraphReadsExpressionAndFoldChangeOfEachIdFromItsRow()
        {
            var model = new BaseGeneGraphModel(ReportSheet.Load());
            // Each added ID appends to three parallel lists in call order: the gene symbol, the
            // sample|value expression pairs, and the comma-joined fold changes of the compares.
            model.AddGene("2");
            model.AddGene("5");
            Assert.Equal(new[] { "MYC", "BAX" }, model.geneSymbols);
            Assert.Equal(new[] { "C|0.956,T1|3.88,T2|2.318", "C|0.753,T1|0.724,T2|2.012" }, model.expressionInfos);
            Assert.Equal(new[] { "7.589,2.57", "0.98,2.393" }, model.foldchangeInfos);
        }

        [Fact]
        public void GeneGraphGivesNoValuesForKeyZero()
        {
            IReportGeneGraph report = ReportSheet.Load();
            // No data row has key 0, and both lookups return an empty string for it rather than
            // failing.
            Assert.Equal("", report.GetExpressionValue("0"));
            Assert.Equal("", report.GetFoldchange("0"));
        }
    }
}
