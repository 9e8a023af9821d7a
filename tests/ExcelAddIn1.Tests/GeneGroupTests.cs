/*
 * Follows gene categories between the report, its saved workbook and the panes. Gene groups, cell
 * types and the HVG list each have their own add and delete methods. The first test saves all
 * three, reopens the file and reads them back. Other tests tick a cell type in GeneGroupViewModel
 * and follow it into the report's filter type and ExDEGAEventManager's static callbacks. The last
 * two turn a QuickGO annotation file, or one pathway entry, into a list of gene symbols. Tests
 * that need a report load a fresh copy of the sample, so their edits stay separate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// The gene-category settings as they reach the report (GeneFilterSettings is WPF: its calls are made here as it
    /// makes them). Not on Mono: GetIDListWithGeneSymbol over a "Gene Symbol" column (DataRow's ObjectID) and the
    /// GeneGroupInfo constructors that take a WPF colour.
    /// </summary>
    public class GeneGroupTests
    {
        [Fact]
        public void GroupsAddedEditedAndDeletedAreSavedIntoTheSheetAndReadAgain()
        {
            var book = ReportSheet.Open();
            var report = ReportSheet.Load(book);
            // AddGeneGroup returns true for a new name and false for a name the sample already
            // holds, and Apoptosis is left as it was.
            Assert.True(report.AddGeneGroup("Mine", new GeneGroupInfo { GroupName = "Mine", GroupIDs = new List<string> { "8", "9" } }));
            Assert.False(report.AddGeneGroup("Apoptosis", new GeneGroupInfo { GroupName = "Apoptosis", GroupIDs = new List<string>() }));
            // An edit, as OnGroupEditOK does it: the old group out, the new one in.
            report.DelGeneGroup("Cell cycle");
            // Re-adding the group under a new name completes the edit. Cycle takes IDs 3 and 4,
            // which read back as CDK1 and CCNB1.
            report.AddGeneGroup("Cycle", new GeneGroupInfo { GroupName = "Cycle", GroupIDs = new List<string> { "3", "4" } });
            // Cell types and HVG groups are kept apart from gene groups, so NK cell joins T cell
            // once B cell is deleted.
            report.AddGeneGroup2("NK cell", new GeneGroupInfo2 { GroupName = "NK cell", GroupIDs2 = new List<string> { "15" } });
            report.DelGeneGroup2("B cell");
            report.AddGeneGroup3("HV", new GeneGroupInfo3 { GroupName = "HV", GroupIDs3 = new List<string> { "2" } });

            book.Save();
            book.Close();
            // Events are off only while the file reopens, as in ReportSheet.Open, and are switched
            // back on at once for the tests that follow.
            ReportSheet.App.EnableEvents = false;
            var again = ReportSheet.Load(ReportSheet.App.Workbooks.Open(book.FullName));
            ReportSheet.App.EnableEvents = true;

            // Only what was saved comes back: Cell cycle is gone, Cycle and Mine are new, and
            // Apoptosis is kept.
            Assert.Equal(new[] { "Apoptosis", "Cycle", "Mine" }, again.QuickGos.OrderBy(x => x));
            Assert.Equal(new[] { "CDK1", "CCNB1" }, again.GetGeneSymbolListWithID(again.GetGeneGroup("Cycle").GroupIDs));
            Assert.Equal(new[] { "NK cell", "T cell" }, again.CellType.OrderBy(x => x));
            Assert.Equal(new[] { "15" }, again.GetGeneGroup2("NK cell").GroupIDs2);
            // LoadedReport reads no HVG list into a dictionary, so the saved names are decoded
            // from Info.GeneGroupList_HVG as a JSON array.
            Assert.Equal(new[] { "HV" }, JsonConvert.DeserializeObject<List<string>>(again.Info.GeneGroupList_HVG));
        }

        /// <summary>
        /// A BaseReport with nothing added, so that the base class's own save and load are tested.
        /// </summary>
        class PlainReport : BaseReport
        {
            public PlainReport(ReportInfo ri) : base(ri) { }
        }

        [Fact]
        public void TheBaseReportReadsBackTheGroupsItSaved()
        {
            var info = new ReportInfo(ReportSheet.Open());
            var saved = new PlainReport(info);
            saved.geneGroupDict.Add("Mine", new GeneGroupInfo { GroupName = "Mine", GroupIDs = new List<string> { "8" } });
            // ApplyChangedReportData writes the dictionary through the ReportInfo the two reports
            // share. That save replaces the sample's group list with the single name Mine.
            saved.ApplyChangedReportData();

            var again = new PlainReport(info);
            again.GenerateReportData();
            // GenerateReportData on a second report over the same info reads back only what the
            // first report saved.
            Assert.Equal(new[] { "Mine" }, again.geneGroupDict.Keys);
        }

        [Fact]
        public void TickingAGroupInThePaneSelectsItInTheReportAndTellsTheVennTool()
        {
            var report = ReportSheet.Load();
            // Type_CT is the cell-type filter type. The report is expected to take on this OR as
            // its GeneGroupFilterType once a cell type is ticked.
            var pane = new ViewModel.GeneGroupViewModel { Type_CT = (int)FilterType.OR };
            var ticked = new List<string>();
            // The two static callbacks stand for the Venn tool: adding records a name, and the
            // all-genes event clears the record. The finally block nulls both so later tests don't
            // write into this list.
            ExDEGAEventManager.AddGeneGroupEvent = name => ticked.Add(name);
            ExDEGAEventManager.AllGeneEvent = () => ticked.Clear();
            try
            {
                // Ticking a row puts the pane on the report's UserInfo, copies Type_CT to the
                // report and raises AddGeneGroupEvent. Distinct lets that event fire more than
                // once for the one name.
                pane.GridItems_CT.Single(item => item.Name == "B cell").IsSelected = true;
                Assert.Same(pane, report.UserInfo.GeneGroupViewModel);
                Assert.Equal(FilterType.OR, report.GeneGroupFilterType);
                // In the sample, B cell holds IDs 11 and 12.
                Assert.Equal(new[] { "11", "12" }, report.GetGeneListWithSelectGeneGroup(FilterType.OR));
                Assert.Equal("B cell", ticked.Distinct().Single());

                // UnSelectAll brings the report's selected count to 0 and fires AllGeneEvent,
                // which empties the record.
                pane.UnSelectAll();
                Assert.Equal(0, report.SelectedGeneGroupCount);
                Assert.Empty(ticked);
            }
            finally { ExDEGAEventManager.AddGeneGroupEvent = null; ExDEGAEventManager.AllGeneEvent = null; }
        }

        [Fact]
        public void TickingACellTypeKeepsTheGeneGroupsOwnFilterType()
        {
            var report = ReportSheet.Load();
            // The two filter types differ on purpose: ticking a cell type sets the report from
            // Type_CT and leaves the pane's own Type unchanged.
            var pane = new ViewModel.GeneGroupViewModel { Type = (int)FilterType.OR, Type_CT = (int)FilterType.AND };
            pane.GridItems_CT.Single(item => item.Name == "B cell").IsSelected = true;
            Assert.Equal(FilterType.AND, report.GeneGroupFilterType);
            Assert.Equal((int)FilterType.OR, pane.Type);
        }

        [Fact]
        public void AQuickGoFileBecomesAGeneCategoryOfTheRowsOfItsSymbols()
        {
            var report = ReportSheet.Load();
            // A GUID file name keeps separate runs from reading each other's file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".goa");
            // Tab-separated GAF lines: a header comment, BAX under two GO terms, CASP3 once, and a
            // line with only two fields.
            File.WriteAllLines(file, new[]
            {
                "!gaf-version: 2.2",
                "UniProtKB\tQ07812\tBAX\tinvolved_in\tGO:0006915",
                "UniProtKB\tP42574\tCASP3\tinvolved_in\tGO:0006915",
                "UniProtKB\tQ07812\tBAX\tinvolved_in\tGO:0042981",
                "UniProtKB\tP10415",
            });
            var symbols = QuickGoManager.GetSymbolFromQuickGoFile(file);
            // Each symbol comes once, in first-seen order. The header and the short line add
            // nothing, and BAX's second line adds no repeat.
            Assert.Equal(new[] { "BAX", "CASP3" }, symbols);

            // Rows matched by a "Name" column give their key; the "Gene Symbol" match reads ObjectID, which Mono lacks.
            report.GetDataTable().Columns["Gene Symbol"].ColumnName = "Name";
            // BAX and CASP3 match the rows with IDs 5 and 7, and those IDs become the new group's
            // members.
            Assert.True(report.AddGeneGroup("GO_apoptosis", new GeneGroupInfo { GroupName = "GO_apoptosis", GroupIDs = report.GetIDListWithGeneSymbol(symbols) }));
            Assert.Equal(new[] { "5", "7" }, report.GetGeneListWithGeneGroup("GO_apoptosis"));
        }

        [Fact]
        public void APickedPathwayNamesItsCategoryAndGivesItsGenes()
        {
            // The pathway file sits beside the test assembly. Each entry joins fields with '+',
            // with the KEGG code first and the pathway name second.
            var entries = QuickGoManager.GetPathwayEntries(Path.Combine(AppContext.BaseDirectory, "Controls", "Pathways.txt"));
            string entry = entries.Single(e => e.StartsWith("hsa04115+"));

            Assert.Equal("p53 signaling pathway", entry.Split('+')[1]);
            // PCR_GetSymbolFromQuickGoFile takes the entry string itself rather than a path. It
            // returns only gene symbols, with TP53 first and no empty or '+'-bearing field.
            var genes = QuickGoManager.PCR_GetSymbolFromQuickGoFile(entry);
            Assert.Equal("TP53", genes.First());
            Assert.Contains("MDM2", genes);
            Assert.DoesNotContain(genes, g => g.Contains("+") || g.Length == 0);
        }
    }
}
