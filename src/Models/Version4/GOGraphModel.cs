/*
 * Builds one Significant entry per gene group from an IReportGOGraph controller's total, up and
 * down genes, and keeps the entries in a dictionary keyed by group name that the Significants
 * property exposes. Make walks QuickGos and takes gene lists straight from the controller's
 * gene-symbol lookups. Make_CT and Make_HVG walk CellType and HVG instead, run the controller's
 * filter strings through DataTable.Select and read each row's PrimaryKey column. All three
 * builders add to the same dictionary and never clear it, so each group name can be built only
 * once per instance. The explicit interface versions forward with the public default values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;

namespace ExcelAddIn1.Models.Version4
{
    public class GOGraphModel : IGroupGraphModel
    {
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so calling a builder twice,
        /// or two builders whose group lists share a name, fails at the first shared name.
        /// </summary>
        private Dictionary<string, Significant> significantList = new Dictionary<string, Significant>();

        public GOGraphModel()
        {
            
        }

        /// <summary>
        /// Up and down lists come from the controller's gene-symbol methods. In SingleCell these
        /// read their thresholds from the report's own fields, not from foldChange, normalizedRC and pValue.
        /// </summary>
        public void Make(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            Significant significant = null;
            List<string> geneList = null;

            foreach (var go in controller.QuickGos)
            {
                // Counts and gene lists are all filled before significant.Make() is called, so
                // Make runs on the finished lists.
                significant = new Significant(go);

                geneList = controller.GetTotalWithGeneSymbol(go);
                significant.count = geneList.Count;
                significant.AllGene.AddRange(geneList);

                geneList = controller.GetUpWithGeneSymbol(sample, go, null);
                significant.significantUpCount = geneList.Count;
                significant.UpGene.AddRange(geneList);

                geneList = controller.GetDnWithGeneSymbol(sample, go, null);
                significant.significantDnCount = geneList.Count;
                significant.DnGene.AddRange(geneList);

                significant.Make();

                significantList.Add(go, significant);
            }
        }

        void IGroupGraphModel.Make(IReportGOGraph reportGOGraph, string sampleName)
        {
            // Passes the same values as the public defaults.
            Make(reportGOGraph, sampleName, float.MinValue, float.MinValue, float.NaN);
        }

        //Cell Type
        public void Make_CT(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            // Needs a controller whose GetTotalExpression, GetUpExpression and GetDnExpression
            // return DataTable.Select filters; SingleCell throws NotSupportedException from all
            // three, so this builder stops at the first cell type for that report.
            DataTable table = controller.GetDataTable();
            string gene = string.Empty;
            DataRow[] rows;
            Significant significant = null;
            foreach (var go in controller.CellType)
            {
                significant = new Significant(go);

                rows = table.Select(controller.GetTotalExpression(go));
                significant.count = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    // The key is read with 'as string', so a DBNull or non-string key adds null to
                    // the list.
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.AllGene.Add(gene);
                }

                // Thresholds pass through unchanged; with the defaults the controller gets
                // float.MinValue for fold change and read count and NaN for the p-value.
                rows = table.Select(controller.GetUpExpression(sample, foldChange, normalizedRC, pValue, go));
                significant.significantUpCount = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.UpGene.Add(gene);
                }

                rows = table.Select(controller.GetDnExpression(sample, foldChange, normalizedRC, pValue, go));
                significant.significantDnCount = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.DnGene.Add(gene);
                }

                // As in Make, the finishing call comes only after all three lists are set.
                significant.Make_CT();

                significantList.Add(go, significant);
            }
        }

        void IGroupGraphModel.Make_CT(IReportGOGraph reportGOGraph, string sampleName)
        {
            Make_CT(reportGOGraph, sampleName, float.MinValue, float.MinValue, float.NaN);
        }

        //highly variable gene
        public void Make_HVG(IReportGOGraph controller, string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN)
        {
            DataTable table = controller.GetDataTable();
            string gene = string.Empty;
            DataRow[] rows;
            Significant significant = null;
            // Same flow as Make_CT, but over the HVG group names and finishing with Make_HVG; the
            // same controller requirement applies.
            foreach (var go in controller.HVG)
            {
                significant = new Significant(go);

                rows = table.Select(controller.GetTotalExpression(go));
                significant.count = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.AllGene.Add(gene);
                }

                rows = table.Select(controller.GetUpExpression(sample, foldChange, normalizedRC, pValue, go));
                significant.significantUpCount = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.UpGene.Add(gene);
                }

                rows = table.Select(controller.GetDnExpression(sample, foldChange, normalizedRC, pValue, go));
                significant.significantDnCount = rows.Length;
                for (int index = 0; index < rows.Length; index++)
                {
                    gene = rows[index][controller.PrimaryKey] as string;
                    significant.DnGene.Add(gene);
                }

                significant.Make_HVG();

                significantList.Add(go, significant);
            }
        }

        void IGroupGraphModel.Make_HVG(IReportGOGraph reportGOGraph, string sampleName)
        {
            Make_HVG(reportGOGraph, sampleName, float.MinValue, float.MinValue, float.NaN);
        }

        IEnumerable<Significant> IGroupGraphModel.Significants
        {
            get
            {
                // Returns the dictionary's live value collection, so groups added by a later
                // builder call also appear through a reference taken earlier.
                return this.significantList.Values;
            }
        }
    }
}
