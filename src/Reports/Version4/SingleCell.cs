/*
 * Single-cell report that fixes ID as the primary key and supplies the threshold choices, titles
 * and filter strings its views use. Its significance and Venn filters test fold-change and p-value
 * columns. The GO-graph up and down lookups also require the control or external average log2 read
 * count to exceed the report's NormalizedRC. Gene-group results come from running a filter through
 * DataTable.Select, reading the ID column and intersecting with the group's genes. The
 * filter-string members of IReportGOGraph throw NotSupportedException, and the gene-graph methods
 * treat an ID as a 1-based row number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using System.Collections;

namespace ExcelAddIn1.Reports.Version4
{
    public class SingleCell : Report, IReportInfo, IReportController, IReportGOGraph, IReportGeneGraph, IReportVennController_3, IReportVennController, IReportUpdater
    {
        //IReportInfo -----------------------------------------------------------------------------
        public SingleCell(ReportInfo ri) : base(ri)
        {
            // ID is the key column read from every selected row below, and the gene-graph methods
            // use it as a row number.
            this.PrimaryKey = "ID";
        }


        string IReportInfo.FC_Title_Values
        {
            get
            {
                return "Fold change";
            }
        }

        string IReportInfo.B_Controller_Title
        {
            get
            {
                return "Average of Normalized Data (log2)";
            }
        }

        string IReportInfo.C_Controller_Title
        {
            get
            {
                return "p-value";
            }
        }

        string[] IReportInfo.FC_Values
        {
            get
            {
                return new string[] { "1.3", "1.5", "2", "3", "4" };
            }
        }

        /// <summary>
        /// Index 2 selects "2" from FC_Values.
        /// </summary>
        int IReportInfo.Default_FC_Index
        {
            get
            {
                return 2;
            }
        }

        string[] IReportInfo.NRC_Values
        {
            get
            {
                return new string[] { "0", "0.2", "0.4", "0.6", "0.8", "1", "1.5", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
            }
        }

        /// <summary>
        /// Index 5 selects "1" from NRC_Values.
        /// </summary>
        int IReportInfo.Default_NRC_Index
        {
            get
            {
                return 5;
            }
        }

        string[] IReportInfo.PV_Values
        {
            get
            {
                return new string[] { "-", "0.001", "0.005", "0.01", "0.05", "0.1" };
            }
        }

        /// <summary>
        /// Index 4 selects "0.05" from PV_Values.
        /// </summary>
        int IReportInfo.Default_PV_Index
        {
            get
            {
                return 4;
            }
        }

        string IReportInfo.GeneGraphTitle
        {
            get
            {
                return "Target Gene Plot View (ID input)";
            }
        }

        //IReportChartController ------------------------------------------------------------------
        public override string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue, FoldType foldType)
        {
            // Unlike Report's version, read counts play no part here, and a clause on the sample's
            // _PV column is added unless pValue is NaN. Example: sample S1, upfold 2, pValue 0.05,
            // FoldType.Up gives (([S1_FC] > 2) AND [S1_PV] < 0.05) AND [S1_FC] <> 0.
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);

            if (foldType == FoldType.Both)
            {
                expression += "([" + sample + "_FC]" + " > " + upfold.ToString() + "OR[" + sample + "_FC]" + " < " + dnfold.ToString() + ")";
            }
            else if (foldType == FoldType.Up)
            {
                expression += "([" + sample + "_FC]" + " > " + upfold.ToString() + ")";
            }
            else if (foldType == FoldType.Dn)
            {
                expression += "([" + sample + "_FC]" + " < " + dnfold.ToString() + ")";
            }

            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV]" + " < " + pValue.ToString();
            }

            return "(" + expression + ") AND [" + sample + "_FC] <> 0";
        }

        //IReportGOGraph --------------------------------------------------------------------------
        string IReportGOGraph.GetTotalExpression(string go = "")
        {
            // Throwing here makes GOGraphModel.Make_CT and Make_HVG fail for this report;
            // GOGraphModel.Make uses the gene-symbol lookups below instead.
            throw new System.NotSupportedException();
        }

        string IReportGOGraph.GetUpExpression(string sample, float foldChange, float normalizedRC, float pValue, string go)
        {
            throw new System.NotSupportedException();
        }

        string IReportGOGraph.GetDnExpression(string sample, float foldChange, float normalizedRC, float pValue, string go)
        {
            throw new System.NotSupportedException();
        }

        List<string> IReportGOGraph.GetTotalWithGeneSymbol(string go)
        {
            // The total for a group is simply its gene list, with no threshold applied.
            return this.GetGeneListWithGeneGroup(go);
        }

        List<string> IReportGOGraph.GetUpWithGeneSymbol(string sample, string go, Hashtable options)
        {
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);
            float foldchange = this.UPFoldchange;
            float readcount = this.NormalizedRC;
            float pvalue = this.pValue;

            // Example with UPFoldchange 2, NormalizedRC 1 and pValue 0.05: [S1_FC] > 2 AND
            // ([C_Avg_NRC_Log2] > 1 OR [E_Avg_NRC_Log2] > 1) AND [S1_FC] <> 0 AND [S1_PV] < 0.05.
            expression += "[" + sample + "_FC]" + " > " + foldchange.ToString();
            expression += " AND (";
            expression += "[" + control_name + "_Avg_NRC_Log2]" + " > " + readcount.ToString();
            expression += " OR ";
            expression += "[" + external_name + "_Avg_NRC_Log2]" + " > " + readcount.ToString();
            expression += ")";
            expression += " AND [" + sample + "_FC] <> 0";


            if (!float.IsNaN(pvalue))
            {
                expression += " AND [" + sample + "_PV]" + " < " + pvalue.ToString();
            }

            List<string> results = new List<string>();
            string gene;
            DataRow[] rows = table.Select(expression);
            for (int index = 0; index < rows.Length; index++)
            {
                gene = rows[index][this.PrimaryKey] as string;
                results.Add(gene);
            }

            // Intersect keeps only ids that are also in the group, in the order of the Select
            // result and without duplicates.
            results = results.Intersect(this.GetGeneListWithGeneGroup(go)).ToList();

            return results;
        }

        List<string> IReportGOGraph.GetDnWithGeneSymbol(string sample, string go, Hashtable options)
        {
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);
            float foldchange = this.DNFoldchange;
            float readcount = this.NormalizedRC;
            float pvalue = this.pValue;

            // Mirror of the up lookup, using DNFoldchange with '<'. With DNFoldchange at -2, only
            // rows below -2 that also pass the read-count and p-value clauses are kept.
            expression += "[" + sample + "_FC]" + " < " + foldchange.ToString();
            expression += " AND (";
            expression += "[" + control_name + "_Avg_NRC_Log2]" + " > " + readcount.ToString();
            expression += " OR ";
            expression += "[" + external_name + "_Avg_NRC_Log2]" + " > " + readcount.ToString();
            expression += ")";
            expression += " AND [" + sample + "_FC] <> 0";


            if (!float.IsNaN(pvalue))
            {
                expression += " AND [" + sample + "_PV]" + " < " + pvalue.ToString();
            }

            List<string> results = new List<string>();
            string gene;
            DataRow[] rows = table.Select(expression);
            for (int index = 0; index < rows.Length; index++)
            {
                gene = rows[index][this.PrimaryKey] as string;
                results.Add(gene);
            }

            results = results.Intersect(this.GetGeneListWithGeneGroup(go)).ToList();

            return results;
        }

        //IReportVennController_3 -----------------------------------------------------------------

        List<string> IReportVennController_3.GetUp(string sample, List<string> ids, FilterType type, Hashtable options = null)
        {
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);
            // options must hold boxed floats under these keys. A null options or a missing key
            // makes the unboxing throw NullReferenceException, and a boxed double throws
            // InvalidCastException; VennDiagramModel supplies floats.
            float foldchange = (float)options["FoldChange(Log2)"];
            float pvalue = (float)options["pValue"];


            // This filter tests the log2 fold-change column, unlike the significance filter, which
            // tests _FC; the nonzero check below still uses the plain _FC column.
            expression += "[" + sample + "_FC_Log2]" + " > " + foldchange.ToString();

            expression += " AND [" + sample + "_FC] <> 0";

            if (!float.IsNaN(pvalue))
            {
                expression += " AND [" + sample + "_PV]" + " < " + pvalue.ToString();
            }


            List<string> results = new List<string>();
            DataRow[] rows = table.Select(expression);
            string gene;
            for (int index = 0; index < rows.Length; index++)
            {
                gene = rows[index][this.PrimaryKey] as string;
                results.Add(gene);
            }

            // An empty group-id list means no group filter. Otherwise the selected groups,
            // combined by type, restrict the result.
            if (ids.Count > 0)
            {
                results = results.Intersect(this.GetGeneListWithSelectGeneGroup(ids, type)).ToList();
            }

            return results;
        }

        List<string> IReportVennController_3.GetDn(string sample, List<string> ids, FilterType type, Hashtable options = null)
        {
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);

            float foldchange = (float)options["FoldChange(Log2)"];
            float pvalue = (float)options["pValue"];

            // Same as GetUp but with '<', so a negative log2 threshold such as -1 keeps rows below
            // -1.
            expression = "[" + sample + "_FC_Log2]" + " < " + foldchange.ToString();

            expression += " AND [" + sample + "_FC] <> 0";

            if (!float.IsNaN(pvalue))
            {
                expression += " AND [" + sample + "_PV]" + " < " + pvalue.ToString();
            }

            List<string> results = new List<string>();
            string gene;
            DataRow[] rows = table.Select(expression);
            for (int index = 0; index < rows.Length; index++)
            {
                gene = rows[index][this.PrimaryKey] as string;
                results.Add(gene);
            }

            if (ids.Count > 0)
            {
                results = results.Intersect(this.GetGeneListWithSelectGeneGroup(ids, type)).ToList();
            }

            return results;
        }

        //IReportGeneGraph ------------------------------------------------------------------------


        Dictionary<string, string> IReportGeneGraph.AxisYTitle
        {
            get
            {
                // A new dictionary is built on every get, so callers may change it freely.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Chart1", "Average of Normalized RC (log2)");
                dic.Add("Chart2", "Fold Change (log2)");
                return dic;
            }
        }

        string IReportGeneGraph.GetFoldchange(string key)
        {
            // Convert.ToInt32 throws FormatException for a non-numeric key; ErrorMassage holds the
            // message that names the PrimaryKey column.
            int id = Convert.ToInt32(key);

            if (id < 0)
            {
                return string.Empty;
            }
            else
            {
                // IDs are read as 1-based row positions: key "3" reads table.Rows[2], so the row
                // order must match the ID numbering.
                int rowid = id - 1;
                DataRow row = table.Rows[rowid];
                List<float> listvalue = new List<float>();

                foreach (var s in this.compareList)
                {
                    // The unboxing cast needs the _FC columns to hold doubles. Output follows
                    // compareList order, for example "1.5,-2" for two samples.
                    double fv = (double)row[s + "_FC"];
                    listvalue.Add((float)fv);
                }

                return string.Join(",", listvalue.ToArray());
            }
        }

        string IReportGeneGraph.GetExpressionValue(string key)
        {
            int id = Convert.ToInt32(key);

            if (id < 0)
            {
                return string.Empty;
            }
            else
            {

                DataRow row = table.Rows[id - 1];
                List<string> samplesNRC = new List<string>();
                // Example: samples S1 and S2 sharing control C, with externals E1 and E2, add C,
                // E1, C, E2. Distinct keeps first occurrences, which gives C, E1, E2.
                foreach (var s in this.compareList)
                {
                    string control = GetControlName(s);
                    string external = GetExternalName(s);
                    samplesNRC.Add(control);
                    samplesNRC.Add(external);
                }
                samplesNRC = samplesNRC.Distinct().ToList();

                List<string> listvalue = new List<string>();
                foreach (var s in samplesNRC)
                {
                    double nrc = (double)row[s + "_Avg_NRC_Log2"];
                    // Each entry reads name|value, and entries are joined with commas, for example
                    // C|3.2,E1|4.1.
                    listvalue.Add(s + "|" + nrc.ToString());
                }

                return String.Join(",", listvalue.ToArray());
            }
        }

        string IReportGeneGraph.ErrorMassage
        {
            get
            {
                return "[" + PrimaryKey + "] 값을 사용해야 합니다.";
            }
        }

        bool IReportUpdater.IsUpdateable()
        {
            // Reports of this type never update: both updater members return false.
            return false;
        }
        bool IReportUpdater.UpdateReport()
        {
            return false;
        }
    }
}
