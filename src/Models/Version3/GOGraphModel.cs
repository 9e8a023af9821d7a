/*
 * Builds one Significant entry per gene group of a report, counting all genes, up-regulated genes
 * and down-regulated genes, and keeping their IDs. Make walks the report's QuickGos and asks the
 * report for ready-made gene lists. Make_CT and Make_HVG walk CellType and HVG instead, and run
 * the report's DataTable filter expressions against its table themselves. All three add into the
 * same dictionary keyed by group name, which the interface exposes as Significants. A name already
 * present makes Dictionary.Add throw, so a second call on the same instance over the same names
 * fails.
 */
using ExcelAddIn1.Reports;
using ExcelAddIn1.Reports.Version3;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ExcelAddIn1.Models.Version3
{
    public class GOGraphModel : IGroupGraphModel
    {
        /// <summary>
        /// Keyed by group name; shared by all three Make variants and read back through
        /// IGroupGraphModel.Significants.
        /// </summary>
        Dictionary<string, Significant> significantList = new Dictionary<string, Significant>();
        public GOGraphModel()
        {
        }

        /// <summary>
        /// foldChange, normalizedRC and pValue are not passed on. The up and down lists use the report's current thresholds
        /// and arrive already restricted to each group.
        /// </summary>
        public void Make(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            Significant significantInfo = null;

            // geneList is reused for the total, up and down lists in turn; each list is copied
            // into the Significant with AddRange before the next call replaces it.
            List<string> geneList = null; // 추가
            foreach (var go in controller.QuickGos)
            {
                significantInfo = new Significant(go);
                geneList = controller.GetTotalWithGeneSymbol(go);
                significantInfo.count = geneList.Count;
                significantInfo.AllGene.AddRange(geneList);

                geneList = controller.GetUpWithGeneSymbol(sample, go, options:null);
                significantInfo.significantUpCount = geneList.Count;
                significantInfo.UpGene.AddRange(geneList);

                geneList = controller.GetDnWithGeneSymbol(sample, go, options : null);
                significantInfo.significantDnCount = geneList.Count;
                significantInfo.DnGene.AddRange(geneList);

                significantInfo.Make(); // significantCount = significantUpCount + significantDnCount;
                significantList.Add(go, significantInfo);
            }
        }

        void IGroupGraphModel.Make(IReportGOGraph reportGOGraph, string sampleName)
        {
            // Only the report and sample are forwarded, so foldChange and normalizedRC stay at
            // float.MinValue and the report's current thresholds apply.
            this.Make(reportGOGraph, sampleName);
        }

        /// <summary>
        /// Counts come straight from DataTable.Select, so each cell-type name must exist as a table
        /// column holding 'O', or Select throws. foldChange and normalizedRC override the report thresholds unless
        /// left at float.MinValue.
        /// </summary>
        public void Make_CT(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            var table = controller.GetDataTable();


            string pk = string.Empty;

            DataRow[] rows = null;

            Significant significantInfo = null;

            foreach (var go in controller.CellType)
            {
                significantInfo = new Significant(go);

                // GetTotalExpression gives "[name] = 'O'", so count covers every row marked for
                // this group regardless of fold change; 40 marked rows give a count of 40 even if
                // only 6 pass the filters.
                rows = table.Select(controller.GetTotalExpression(go));
                significantInfo.count = rows.Length; //전체 gene 개수,, 유의미 여부같은거 관계없이 전체
                for (int i = 0; i < rows.Length; ++i)
                {
                    // The PrimaryKey cell is read with "as string", so a key that is not a string
                    // adds null to the list.
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.AllGene.Add(pk);
                }

                // The up expression already carries the group clause, e.g. "[G] = 'O' AND [S_FC] >
                // 2 AND (...)", so only rows in the group that pass the fold and read-count tests
                // are counted.
                rows = table.Select(controller.GetUpExpression(sample, foldChange, normalizedRC, pValue, go)); // filter 
                significantInfo.significantUpCount = rows.Length; // 필터된 Gene 개수
                for (int i = 0; i < rows.Length; ++i)
                {
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.UpGene.Add(pk);
                }

                rows = table.Select(controller.GetDnExpression(sample, foldChange, normalizedRC, pValue, go));
                significantInfo.significantDnCount = rows.Length;
                for (int i = 0; i < rows.Length; ++i)
                {
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.DnGene.Add(pk);
                }

                significantInfo.Make_CT();
                significantList.Add(go, significantInfo);
            }
        }
        void IGroupGraphModel.Make_CT(IReportGOGraph reportGOGraph, string sampleName)
        {
            this.Make_CT(reportGOGraph, sampleName);
        }

        public void Make_HVG(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            var table = controller.GetDataTable();


            string pk = string.Empty;

            DataRow[] rows = null;

            Significant significantInfo = null;

            // Same steps as Make_CT, but over the report's HVG group names; each of those names
            // must also be a table column holding 'O', or Select throws.
            foreach (var go in controller.HVG)
            {
                significantInfo = new Significant(go);

                rows = table.Select(controller.GetTotalExpression(go));
                significantInfo.count = rows.Length; //전체 gene 개수,, 유의미 여부같은거 관계없이 전체
                for (int i = 0; i < rows.Length; ++i)
                {
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.AllGene.Add(pk);
                }

                rows = table.Select(controller.GetUpExpression(sample, foldChange, normalizedRC, pValue, go)); // filter 
                significantInfo.significantUpCount = rows.Length; // 필터된 Gene 개수
                for (int i = 0; i < rows.Length; ++i)
                {
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.UpGene.Add(pk);
                }

                rows = table.Select(controller.GetDnExpression(sample, foldChange, normalizedRC, pValue, go));
                significantInfo.significantDnCount = rows.Length;
                for (int i = 0; i < rows.Length; ++i)
                {
                    pk = rows[i][controller.PrimaryKey] as string;
                    significantInfo.DnGene.Add(pk);
                }

                significantInfo.Make_HVG();
                significantList.Add(go, significantInfo);
            }
        }
        void IGroupGraphModel.Make_HVG(IReportGOGraph reportGOGraph, string sampleName)
        {
            this.Make_HVG(reportGOGraph, sampleName);
        }


        /// <summary>
        /// Returns the dictionary's live value collection rather than a copy, so entries added by
        /// later Make calls on this instance show up to earlier readers.
        /// </summary>
        IEnumerable<Significant> IGroupGraphModel.Significants
        {
            get
            {
                return significantList.Values;
            }
        }
    }

}
