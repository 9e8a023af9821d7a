using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using ExcelAddIn1.ViewModel;
using Xunit;
using ConditionModel = ExcelAddIn1.ViewModel.GenePatternViewModel.ConditionModel;

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// What of the volcano, scatter, gene-pattern and gene-category tools runs on Mono. The volcano and scatter view models hold
    /// WPF CollectionView fields, so Mono can't load them; the pattern search filters the sheet through DataRow's
    /// ObjectID, which Mono names otherwise.
    /// </summary>
    public class GraphToolTests
    {
        [Fact]
        public void PatternSearchLeavesTheSheetAsItIsOnAnUnknownSample()
        {
            var report = ReportSheet.Load();
            // The constructor's first conditions can show a WPF message box: the conditions are set here instead.
            var model = (GenePatternViewModel)FormatterServices.GetUninitializedObject(typeof(GenePatternViewModel));
            model.Conditions = new ObservableCollection<ConditionModel>
            {
                new ConditionModel { SampleName = "C", Pattern = "<" },
                new ConditionModel { SampleName = "T1", Pattern = "=" },
                new ConditionModel { SampleName = "T3", Pattern = "=" },
            };

            var error = Assert.Throws<EvaluateException>(() => model.PatternSearch());
            Assert.Contains("T3_Avg_NRC_Log2", error.Message);
            Assert.Equal(20, ReportSheet.VisibleDataRows(report.Sheet).Count);
        }

        [Fact]
        public void GeneCategoryPlotKeysTheSharedTableByTheGenesIds()
        {
            var report = ReportSheet.Load();
            report.UserInfo.FindIDS = new List<string> { "1" };
            new GeneCategoryPlotViewModel();
            Assert.Equal(Enumerable.Range(1, 20).Select(i => i.ToString()), report.GetDataTable().AsEnumerable().Select(r => r["ID"]));
        }

        [Fact]
        public void GeneCategoryPlotBeforeAnySearchStillCountsEachCellType()
        {
            var report = ReportSheet.Load();
            // No gene passes: the up and down keys come from DataRow's ObjectID, which Mono lacks.
            report.UserInfo.FilterSamples = new List<string> { "T1/C" };
            report.UserInfo.FoldValue = 1000;
            var model = new GeneCategoryPlotViewModel();
            Assert.Equal(new[] { "T cell", "B cell" }, model.Data_CT.Select(d => d.Category_CT));
        }
    }
}
