using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExcelAddIn1.Models;
using Xunit;
using RegionData = ExcelAddIn1.Models.BaseVennDiagramModel.RegionData;

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// The Venn region algebra. Models.Version3.VennDiagramModel.Make names WPF's MessageBox, so Mono can't
    /// compile it: the regions are built here with RegionData's operators as Make's formulas build them (the
    /// samples of the key multiplied, the other samples subtracted) and read through the model's
    /// IVennDiagramModel members.
    /// </summary>
    public class VennTests
    {
        class Venn : BaseVennDiagramModel
        {
            public Venn(RegionData a, RegionData b)
            {
                regionList.Add("A", a - b);
                regionList.Add("B", b - a);
                regionList.Add("AB", a * b);
            }
        }

        static RegionData Sample(string up, string dn)
        {
            var sample = new RegionData("s");
            sample.UpGene.AddRange(up.Split(' ').Where(g => g != ""));
            sample.DnGene.AddRange(dn.Split(' ').Where(g => g != ""));
            return sample;
        }

        [Fact]
        public void TwoSamplesSplitTheirSharedGenesIntoUpDownAndContra()
        {
            var venn = new Venn(Sample("g1 g2 g5", "g3 g7"), Sample("g1 g6", "g2 g4 g7"));

            Assert.Equal(new[] { "g1" }, venn.GetUpGenes("AB"));
            Assert.Equal(new[] { "g7" }, venn.GetDnGenes("AB"));
            Assert.Equal(new[] { "g2" }, venn.GetContraGenes("AB"));
            Assert.Equal(new[] { "g5", "g3" }, venn.GetAllGenes("A"));
            Assert.Equal(new[] { "g6", "g4" }, venn.GetAllGenes("B"));
            Assert.Equal(0, venn.GetContraCount("A"));
            // "" is every region: g1, g5, g6 up; g2 contra.
            Assert.Equal(3, venn.GetUpCount(""));
            Assert.Equal(1, venn.GetContraCount(""));
            Assert.Equal(7, venn.GetAllGenes("").Count);
        }

        [Fact]
        public void ASamplesUpAndDownGenesAreKeyedByIdAsTheGroupsAre()
        {
            IReportVennController_3 report = ReportSheet.Load();
            var options = new Hashtable { ["FoldChange(Log2)"] = 1f, ["ReadCount(Log2)"] = 0f, ["pValue"] = 0.05f };
            // Up: IDs 2, 8 and 12, of which Cell cycle (2, 3, 4) holds 2.
            Assert.Equal(new[] { "2" }, report.GetUp("T1/C", new List<string> { "Cell cycle" }, FilterType.OR, options));
            options["FoldChange(Log2)"] = -1f;
            // Down: IDs 3, 7, 11, 15 and 18, of which Apoptosis (1, 5, 6, 7) holds 7.
            Assert.Equal(new[] { "7" }, report.GetDn("T1/C", new List<string> { "Apoptosis" }, FilterType.OR, options));
        }
    }
}
