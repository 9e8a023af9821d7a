using System.Linq;
using ExcelAddIn1.Models;
using Xunit;
using RegionData = ExcelAddIn1.Models.BaseVennDiagramModel.RegionData;

namespace ExcelAddIn1.Tests
{
    /// <summary>
    /// The Venn region algebra for two, three and four samples. Models.Version3.VennDiagramModel.Make
    /// names WPF's MessageBox, so Mono can't compile it: the regions are built here with RegionData's
    /// operators as Make's formulas build them (the samples of the key multiplied, the other samples
    /// subtracted) and read through the model's IVennDiagramModel members.
    /// </summary>
    public class VennTests
    {
        class Venn : BaseVennDiagramModel
        {
            public Venn(params RegionData[] samples)
            {
                const string letters = "ABCD";
                for (int set = 1; set < 1 << samples.Length; set++)
                {
                    var key = string.Concat(Enumerable.Range(0, samples.Length).Where(i => (set >> i & 1) == 1).Select(i => letters[i]));
                    var region = key.Select(c => samples[letters.IndexOf(c)]).Aggregate((a, b) => a * b);
                    for (int i = 0; i < samples.Length; i++)
                        if (!key.Contains(letters[i])) region = region - samples[i];
                    regionList.Add(key, region);
                }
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
        public void ThreeSamplesKeepAGeneOnlyInTheRegionOfExactlyItsSamples()
        {
            // g1 up in A, B and down in C; g2 up in A, B only; g3 down in all; g4 in C only.
            var venn = new Venn(Sample("g1 g2", "g3"), Sample("g1 g2", "g3"), Sample("g4", "g1 g3"));

            Assert.Equal(new[] { "g1" }, venn.GetContraGenes("ABC"));
            Assert.Equal(new[] { "g3" }, venn.GetDnGenes("ABC"));
            Assert.Equal(new[] { "g2" }, venn.GetUpGenes("AB"));
            Assert.Equal(0, venn.GetContraCount("AB"));
            Assert.Equal(new[] { "g4" }, venn.GetUpGenes("C"));
            Assert.Empty(venn.GetAllGenes("A").Concat(venn.GetAllGenes("AC")).Concat(venn.GetAllGenes("BC")));
        }

        [Fact]
        public void FourSamplesGiveFifteenDisjointRegions()
        {
            // Each gene is named after the samples it is up in; "ABCd" is up in A, B, C and down in D.
            string[] keys = { "A", "B", "C", "D", "AB", "AC", "AD", "BC", "BD", "CD", "ABC", "ABD", "ACD", "BCD", "ABCD" };
            var samples = "ABCD".Select(s => Sample(string.Join(" ", keys.Where(k => k.Contains(s))) + (s == 'D' ? "" : " ABCd"), s == 'D' ? "ABCd" : "")).ToArray();
            var venn = new Venn(samples);

            Assert.Equal(15, venn.RegionCount);
            foreach (var key in keys)
                Assert.Equal(new[] { key }, venn.GetUpGenes(key));
            Assert.Equal(new[] { "ABCd" }, venn.GetContraGenes("ABCD"));
            Assert.Equal(16, venn.GetAllGenes("").Count);
        }
    }
}
