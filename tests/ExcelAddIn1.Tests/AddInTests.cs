/*
 * Opens a report workbook through the ReportSheet helper, loads it as a report, and checks how the
 * add-in behaves. The checks cover ribbon visibility, sheet protection, report recognition and the
 * factory's choice of report class. They also cover significance and gene-group expressions, sheet
 * row filtering, dictionary-to-table conversion, workbook-close events, task-pane cleanup and the
 * update check. Most facts share ReportSheet.App and ReportSheet.AddIn. Two facts change
 * process-wide state: one sets the thread culture and restores it in finally, and the other sets
 * the static ExDEGAUpdater.UpdateSite and leaves it pointing at a local site.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ExcelAddIn1.Code;
using ExcelAddIn1.Reports.Version3;
using Newtonsoft.Json;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1.Tests
{
    public class AddInTests
    {
        [Fact]
        public void ActivatingAReportShowsTheRibbonTabAndLiftsItsProtection()
        {
            var book = ReportSheet.Open();
            var report = ReportSheet.Load(book);
            var tab = Globals.Ribbons.Ribbon2.Tabs.Single(t => t.Name == "Tab1");

            // A new blank workbook becomes the active one, and while it is active Tab1 is expected
            // to be hidden.
            ReportSheet.App.Workbooks.Add();
            Assert.False(tab.Visible);

            // Protecting the sheet first lets the next checks show that activating the report book
            // lifts the protection again, as well as showing Tab1.
            report.Sheet.Protect("SHEET_PROTECTION_PASSWORD");
            book.Activate();
            Assert.True(tab.Visible);
            Assert.False(report.Sheet.ProtectContents);
        }

        [Fact]
        public void SavingProtectsTheFileButNotTheOpenSheetAndClosingProtectsTheSheet()
        {
            var book = ReportSheet.Open();
            var report = ReportSheet.Load(book);

            // Saving must leave the open sheet unprotected while the written file already carries
            // the protection password text; only closing the book protects the sheet itself.
            book.Save();
            Assert.False(report.Sheet.ProtectContents);
            Assert.Contains("SHEET_PROTECTION_PASSWORD", File.ReadAllText(book.FullName));

            book.Close();
            Assert.True(report.Sheet.ProtectContents);
        }

        [Fact]
        public void ReportInfoRecognisesACompanyReportAndReadsItsProperties()
        {
            // The opened book should read as a LORDALOR report that passes IsLUVCheck, with
            // single-cell analysis and report type and two samples stored as a JSON list.
            var info = new ReportInfo(ReportSheet.Open());
            Assert.True(info.IsLORDALOR());
            Assert.True(info.IsLUVCheck());
            Assert.Equal(AnalysisType.SingleCell, info.AnalysisType);
            Assert.Equal(ReportType.SingleCell, info.ReportType);
            Assert.Equal(new[] { "T1/C", "T2/C" }, JsonConvert.DeserializeObject<List<string>>(info.SampleList));

            // Setting Version to 3.0 makes IsLUVCheck fail, and changing Company makes IsLORDALOR
            // fail; a new blank workbook fails it too.
            info.SetProperties("Version", "3.0");
            Assert.False(info.IsLUVCheck());
            info.SetProperties("Company", "someone");
            Assert.False(info.IsLORDALOR());
            Assert.False(new ReportInfo(ReportSheet.App.Workbooks.Add()).IsLORDALOR());
        }

        [Fact]
        public void ReportFactoryChoosesByReportTypeVersionAndAnalysis()
        {
            var info = new ReportInfo(ReportSheet.Open());
            // Traced: the book as opened gives RNARepeat, Version 2.0 gives null, Version 3.0
            // gives RNARepeat again, AnalysisType Repeat gives null, and Version 2.0 with
            // ReportType TEST gives NEW_Report. So version, analysis type and report type all take
            // part in the choice.
            Assert.IsType<RNARepeat>(ReportFactory.Create(info));
            info.SetProperties("Version", "2.0");
            Assert.Null(ReportFactory.Create(info));
            info.SetProperties("Version", "3.0");
            Assert.IsType<RNARepeat>(ReportFactory.Create(info));
            info.SetProperties("AnalysisType", "Repeat");
            Assert.Null(ReportFactory.Create(info));
            info.SetProperties("Version", "2.0");
            info.SetProperties("ReportType", "TEST");
            Assert.IsType<NEW_Report>(ReportFactory.Create(info));
        }

        [Fact]
        public void SignificantExpressionKeepsGenesBeyondTheFoldWithReadsAndPValue()
        {
            var report = ReportSheet.Load();
            var table = report.GetDataTable();
            // select runs the report's own significance expression through DataTable.Select.
            // expected recomputes the same rule by hand: the fold test, either group's average
            // log2 reads above 1, a p-value below 0.05 when used, and a fold change other than 0.
            Func<FoldType, float, List<object>> select = (fold, pValue) => table.Select(report.GetSignificantExpression("T1/C", 2, 0.5f, 1, pValue, fold)).Select(r => r["ID"]).OrderBy(id => id).ToList();
            Func<Func<double, bool>, bool, List<object>> expected = (foldTest, usePValue) => table.AsEnumerable()
                .Where(r => foldTest((double)r["T1/C_FC"]) && ((double)r["C_Avg_NRC_Log2"] > 1 || (double)r["T1_Avg_NRC_Log2"] > 1)
                    && (!usePValue || (double)r["T1/C_PV"] < 0.05) && (double)r["T1/C_FC"] != 0)
                .Select(r => r["ID"]).OrderBy(id => id).ToList();

            // Guards against both sides being empty and so equal without testing anything.
            Assert.NotEmpty(expected(fc => fc > 2, true));
            // With thresholds 2 and 0.5, Up keeps FC > 2 and Dn keeps FC < 0.5. Both with a NaN
            // p-value keeps either side and drops the p-value test.
            Assert.Equal(expected(fc => fc > 2, true), select(FoldType.Up, 0.05f));
            Assert.Equal(expected(fc => fc < 0.5, true), select(FoldType.Dn, 0.05f));
            Assert.Equal(expected(fc => fc > 2 || fc < 0.5, false), select(FoldType.Both, float.NaN));
            // Each GO term becomes a test for 'O' in its own column, and the terms are joined by
            // the filter type.
            Assert.Equal("([G1] = 'O' AND [G2] = 'O')", report.GetGOFilterExpression(new List<string> { "G1", "G2" }, FilterType.AND));
        }

        /// <summary>
        /// Lets the test build a Version4.Report straight from the loaded report's info and compare
        /// its expression text.
        /// </summary>
        class PlainV4Report : Reports.Version4.Report
        {
            public PlainV4Report(ReportInfo ri) : base(ri) { }
        }

        [Fact]
        public void ThresholdsGoIntoExpressionsWithAPointWhateverTheCulture()
        {
            var report = ReportSheet.Load();
            // The thresholds 1.5 and 0.5 have fractions, so a comma decimal separator in the
            // expression text would change or break the selection.
            Func<List<object>> select = () => report.GetDataTable().Select(report.GetSignificantExpression("T1/C", 2, 0.5f, 1.5f, 0.05f, FoldType.Both)).Select(r => r["ID"]).ToList();
            var expected = select();
            Assert.NotEmpty(expected);
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture writes 0.5 as 0,5, yet the selected rows and the expression text must
            // stay the same. The old culture is restored in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(expected, select());
                // The version 4 text is compared exactly: it has points in 0.5 and 1.5, reads the
                // NRC_Log2 columns without Avg, and has no p-value term.
                Assert.Equal("(([T1/C_FC] > 2OR[T1/C_FC] < 0.5) AND ([C_NRC_Log2] > 1.5 OR [T1_NRC_Log2] > 1.5)) AND [T1/C_FC] <> 0",
                    new PlainV4Report(report.Info).GetSignificantExpression("T1/C", 2, 0.5f, 1.5f, 0.05f, FoldType.Both));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void TheNewReportsSignificanceTestsThePValue()
        {
            var report = new NEW_Report(new ReportInfo(ReportSheet.Open()));
            // Unlike the version 4 text above, the new report adds the p-value bound, and with
            // FoldType.Up it tests only FC > 2.
            Assert.Equal("(([T1/C_FC] > 2) AND ([C_NRC_Log2] > 1 OR [T1_NRC_Log2] > 1) AND [T1/C_PV] < 0.05)",
                report.GetSignificantExpression("T1/C", 2, 0.5f, 1, 0.05f, FoldType.Up));
        }

        [Fact]
        public void FilterKeysTheRowsItFindsByTheirId()
        {
            var book = ReportSheet.Open();
            var singleCell = new Reports.Version4.SingleCell(new ReportInfo(book));
            singleCell.GenerateReportData();
            // ID 19 is expected to be the only row with a fold change above 30. Both the loaded
            // report and a Version4 SingleCell built from generated data must record it in
            // FindIDS, even when the step after that throws.
            foreach (BaseReport report in new BaseReport[] { ReportSheet.Load(), singleCell })
            {
                try { report.Filter("[T1/C_FC] > 30"); }
                catch (NullReferenceException) { } // FilterWithKey(string[]) then reads ObjectID, which Mono lacks
                Assert.Equal(new[] { "19" }, report.UserInfo.FindIDS);
            }
        }

        [Fact]
        public void SelectedGroupsCombineTheirIdsByAndOr()
        {
            var report = ReportSheet.Load();
            report.AddSelectGeneGroup("Apoptosis");
            report.AddSelectGeneGroup("Cell cycle");
            // Adding Apoptosis a second time is ignored, so the count stays 2.
            report.AddSelectGeneGroup("Apoptosis");
            Assert.Equal(2, report.SelectedGeneGroupCount);
            Assert.True(report.GetGeneGroup("Apoptosis").IsSelected);
            // AND of the two selected groups finds no shared gene, while OR gives their IDs in
            // exactly the asserted order. The overload taking a name list uses those groups
            // instead of the selection.
            Assert.Empty(report.GetGeneListWithSelectGeneGroup(FilterType.AND));
            Assert.Equal(new[] { "1", "5", "6", "7", "2", "3", "4" }, report.GetGeneListWithSelectGeneGroup(FilterType.OR));
            Assert.Equal(new[] { "10", "13", "14", "15" }, report.GetGeneListWithSelectGeneGroup(new List<string> { "T cell" }, FilterType.OR));

            report.DelSelectGeneGroup("Apoptosis");
            Assert.False(report.GetGeneGroup("Apoptosis").IsSelected);
            report.RemoveAllSelectGeneGroup();
            Assert.Equal(0, report.SelectedGeneGroupCount);
            // With no group selected, the AND result is null rather than an empty list.
            Assert.Null(report.GetGeneListWithSelectGeneGroup(FilterType.AND));
        }

        [Fact]
        public void GroupsFromDifferentListsDoNotCombine()
        {
            var report = ReportSheet.Load();
            // Apoptosis and B cell come from different lists, and combining them is expected to
            // throw KeyNotFoundException rather than return an empty result.
            Assert.Throws<KeyNotFoundException>(() => report.GetGeneListWithSelectGeneGroup(new List<string> { "Apoptosis", "B cell" }, FilterType.AND));
        }

        [Fact]
        public void FiltersShowOnlyTheSheetRowsOfTheirKeys()
        {
            var report = ReportSheet.Load();
            report.FilterWithKey("ID", new[] { "2", "5" }, true);
            // IDs 2 and 5 sit on sheet rows 4 and 7, so only those data rows stay visible.
            Assert.Equal(new[] { 4, 7 }, ReportSheet.VisibleDataRows(report.Sheet));
            // An empty key list leaves the previous filter in place rather than hiding or showing
            // every row.
            report.FilterWithKey("ID", new string[0], true);
            Assert.Equal(new[] { 4, 7 }, ReportSheet.VisibleDataRows(report.Sheet));
            report.FilterNoData();
            Assert.Empty(ReportSheet.VisibleDataRows(report.Sheet));
            // FilterNoData hides every data row, and FilterAllData shows all 20 again.
            report.FilterAllData();
            Assert.Equal(20, ReportSheet.VisibleDataRows(report.Sheet).Count);
        }

        [Fact]
        public void UpdateWithoutSelectionShowsAllAndWithoutSignificantGenesShowsNone()
        {
            var report = ReportSheet.Load();
            report.FilterNoData();
            // With no sample selected, Update shows every row, even after FilterNoData.
            report.Update();
            Assert.Equal(20, ReportSheet.VisibleDataRows(report.Sheet).Count);

            // A fold change of 1000 for T1/C lets no gene through, so Update hides all rows.
            report.Foldchange = 1000;
            report.SelectSample("T1/C");
            report.Update();
            Assert.Empty(ReportSheet.VisibleDataRows(report.Sheet));
        }

        [Fact]
        public void DictionaryToDataTableTypesNumberColumnsAsDoubleAndTheRestAsText()
        {
            var table = DictionaryToDataTable.ConvertTo(new Dictionary<string, List<object>>
            {
                { "ID", new List<object> { "1", "2" } },
                { "FC", new List<object> { 1L, 2.5 } },
                { "Mixed", new List<object> { "a", 3L } },
                { "Gap", new List<object> { null, 1.0 } },
            }, "DataTable", false);

            // Traced: ID holds strings and becomes text, and FC holds a long and a double and
            // becomes double. Mixed holds text and a long and becomes text, so 3L reads back as
            // "3". Gap's null becomes DBNull in a double column. [FC] > 1 matches only 2.5, since
            // row 0's 1 is not above 1, and [Gap] = 1 matches row 1 only.
            Assert.Equal(new[] { typeof(string), typeof(double), typeof(string), typeof(double) }, table.Columns.Cast<DataColumn>().Select(c => c.DataType));
            Assert.Equal(2.5, table.Rows[1]["FC"]);
            Assert.Equal("3", table.Rows[1]["Mixed"]);
            Assert.Equal(DBNull.Value, table.Rows[0]["Gap"]);
            Assert.Single(table.Select("[FC] > 1"));
            Assert.Single(table.Select("[Gap] = 1"));
        }

        [Fact]
        public void ClosingTheActiveWorkbookIsReported()
        {
            var closed = new List<string>();
            // The monitor watches the shared application. The name is read before Close, and
            // exactly that one name must be reported.
            new WorkbookClosedMonitor(ReportSheet.App).WorkbookClosed += (s, e) => closed.Add(e.Name);
            var book = ReportSheet.App.Workbooks.Add();
            string name = book.Name;
            book.Close();
            Assert.Equal(new[] { name }, closed);
        }

        [Fact]
        public void ClosingAWorkbookDropsBothItsTaskPanes()
        {
            var book = ReportSheet.Open();
            // The add-in's private paneDict is keyed by the hash of the book name joined with each
            // pane's name by '|'. The test reaches it by reflection and fills both entries itself.
            string[] keys = { book.Name + "|GoToolPane", book.Name + "|GoAnalysisPane" };
            // The panes host WPF, which Mono can't run: their entries are made with plain controls.
            var panes = (Dictionary<int, Microsoft.Office.Tools.CustomTaskPane>)typeof(ExDEGAAddIn).GetField("paneDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ReportSheet.AddIn);
            foreach (var key in keys)
                panes[key.GetHashCode()] = ReportSheet.AddIn.CustomTaskPanes.Add(new System.Windows.Forms.UserControl(), " ", null);
            var added = keys.Select(key => panes[key.GetHashCode()]).ToList();
            // Closing must take both entries out of paneDict and both panes out of the add-in's
            // CustomTaskPanes.
            book.Close();
            Assert.DoesNotContain(keys, key => panes.ContainsKey(key.GetHashCode()));
            Assert.DoesNotContain(ReportSheet.AddIn.CustomTaskPanes, added.Contains);
        }

        [Fact]
        public void UpdateCheckComparesTheSitesVersionWithTheCurrentOne()
        {
            // Binding to port 0 lets the system choose a free port, which is then released for the
            // HttpListener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var site = new HttpListener();
            site.Prefixes.Add($"http://127.0.0.1:{port}/ExSCEA/");
            site.Start();
            Task.Run(() =>
            {
                while (site.IsListening)
                {
                    var context = site.GetContext();
                    byte[] body = System.Text.Encoding.ASCII.GetBytes(context.Request.Url.AbsolutePath.EndsWith("/version.info") ? "2.1.0.0\r\n" : "");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // UpdateSite is static, so this points every later update check at the local site.
            ExDEGAUpdater.UpdateSite = $"http://127.0.0.1:{port}/ExSCEA/";

            Assert.True(ExDEGAUpdater.UpdateCheck("1.0.0.0"));
            Assert.Equal("2.1.0.0", ExDEGAUpdater.New);
            Assert.False(ExDEGAUpdater.UpdateCheck("2.1.0.0"));
            site.Stop();
            // Once the site is stopped, the check is expected to return false rather than throw.
            Assert.False(ExDEGAUpdater.UpdateCheck("1.0.0.0"));
        }
    }
}
