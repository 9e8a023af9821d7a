using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelAddIn1.Models
{
    /// <summary>
    /// Venn diagram 모델. regionList의 키 "A".."D"는 샘플 순서, "AB", "ABC", "ABCD"는 정확히 그 샘플들에만
    /// 속하는 영역이다. 각 영역은 Up, Down, Contra(한 샘플에서 Up, 다른 샘플에서 Down) 유전자를 갖는다.
    /// </summary>
    public abstract class BaseVennDiagramModel : IVennDiagramModel
    {
        /// <summary>
        /// Gene groups ticked in the Cat. pane; GetUp/GetDn keep only their genes. Empty: no restriction.
        /// </summary>
        public static List<string> GeneGroupList { get; } = new List<string>();

        /// <summary>
        /// How the groups of GeneGroupList combine: AND keeps the genes of every group, OR of any.
        /// </summary>
        public static FilterType GeneFilterType { get; set; } = FilterType.AND;

        protected List<string> sampleNames = new List<string>();
        protected Dictionary<string, RegionData> regionList = new Dictionary<string, RegionData>();

        /// <summary>
        /// Builds the regions from a report; isChecked keeps only the rows of the last search.
        /// </summary>
        public virtual void Make(BaseReport report, bool isChecked, string[] samples, float upfv_log2, float dnfv_log2, float normalizedRC, float pValue = float.NaN) { }

        /// <summary>
        /// Builds the regions from a report that supports the Venn diagram; other reports leave them empty.
        /// </summary>
        public virtual void Make(object report, string[] samples, float upfv_log2, float dnfv_log2, float normalizedRC, float pValue = float.NaN) { }

        public List<string> SampleNames => sampleNames;
        public int SampleCount => sampleNames.Count;
        public int RegionCount => regionList.Count;

        public int GetUpCount(string regionName = "") => GetUpGenes(regionName).Count;
        public int GetDnCount(string regionName = "") => GetDnGenes(regionName).Count;
        public int GetContraCount(string regionName = "") => GetContraGenes(regionName).Count;
        public List<string> GetAllGenes(string regionName = "") => Genes(regionName, r => r.AllGene);
        public List<string> GetUpGenes(string regionName = "") => Genes(regionName, r => r.UpGene);
        public List<string> GetDnGenes(string regionName = "") => Genes(regionName, r => r.DnGene);
        public List<string> GetContraGenes(string regionName = "") => Genes(regionName, r => r.ContraGene);

        /// <summary>
        /// The genes of one region, or of all regions for "".
        /// </summary>
        private List<string> Genes(string regionName, Func<RegionData, IEnumerable<string>> genes)
        {
            var regions = regionName == "" ? regionList.Values : (IEnumerable<RegionData>)new[] { regionList[regionName] };
            return regions.SelectMany(genes).Distinct().ToList();
        }

        /// <summary>
        /// One sample's up and down genes, or a region built from them with * (shared by both) and
        /// - (not in the second).
        /// </summary>
        public class RegionData
        {
            public string Name { get; }
            public List<string> UpGene = new List<string>();
            public List<string> DnGene = new List<string>();
            /// <summary>
            /// Genes shared by the samples of the region, up in one and down in another.
            /// </summary>
            public List<string> ContraGene = new List<string>();

            public RegionData(string name)
            {
                Name = name;
            }

            internal IEnumerable<string> AllGene => UpGene.Union(DnGene).Union(ContraGene);

            /// <summary>
            /// Genes of both: up in both, down in both, and the rest contra.
            /// </summary>
            public static RegionData operator *(RegionData a, RegionData b)
            {
                var region = new RegionData(a.Name + "*" + b.Name);
                region.UpGene.AddRange(a.UpGene.Intersect(b.UpGene));
                region.DnGene.AddRange(a.DnGene.Intersect(b.DnGene));
                region.ContraGene.AddRange(a.AllGene.Intersect(b.AllGene).Except(region.UpGene).Except(region.DnGene));
                return region;
            }

            /// <summary>
            /// Genes of a that are not in b at all.
            /// </summary>
            public static RegionData operator -(RegionData a, RegionData b)
            {
                var region = new RegionData(a.Name);
                var other = b.AllGene.ToList();
                region.UpGene.AddRange(a.UpGene.Except(other));
                region.DnGene.AddRange(a.DnGene.Except(other));
                region.ContraGene.AddRange(a.ContraGene.Except(other));
                return region;
            }
        }
    }
}
