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
    }
}
