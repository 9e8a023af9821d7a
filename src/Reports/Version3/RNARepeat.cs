/*
 * Report for repeated RNA data. It answers significance queries by building DataTable.Select
 * filter strings from per-sample columns (S_FC, S_FC_Log2, S_PV and the control or external
 * group's _Avg_NRC_Log2), running them on table and collecting each matching row's PrimaryKey.
 * Gene-group and GO queries narrow those IDs by intersecting them with GetGeneListWithGeneGroup or
 * GetGeneListWithSelectGeneGroup. Gene-graph members read one row by one-based number and join its
 * values into comma lists. The GO expression members throw NotSupportedException, and the updater
 * members return false.
 */
using ExcelAddIn1.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace ExcelAddIn1.Reports.Version3
{
    /// <summary>
    /// Interfaces are implemented explicitly, so these members are reached through an interface
    /// reference. GetSignificantExpression is the one override of Report.
    /// </summary>
    public class RNARepeat : Report, IReportInfo, IReportController, IReportGOGraph, IReportGeneGraph
    , IReportVennController_3, IReportVennController, IReportUpdater
    {
        /// <summary>
        /// "ID" is the column the selection methods read from each matching row, and the one named
        /// in ErrorMassage.
        /// </summary>
        public RNARepeat(ReportInfo ri) : base(ri)
        {
            this.PrimaryKey = "ID";
        }

        string IReportInfo.FC_Title_Values { get { return "Fold change"; } }
        string IReportInfo.B_Controller_Title { get { return "Average of Normalized Data (log2)"; } }
        string IReportInfo.C_Controller_Title { get { return "p-value"; } }
        /// <summary>
        /// These are the fold-change choices as text; Default_FC_Index 2 picks "2".
        /// </summary>
        string[] IReportInfo.FC_Values { get { return new string[] { "1.3", "1.5", "2", "3", "4" }; } }
        int IReportInfo.Default_FC_Index { get { return 2; } }

        /// <summary>
        /// Default_NRC_Index 5 picks "1" from these read-count thresholds.
        /// </summary>
        string[] IReportInfo.NRC_Values { get { return new string[] { "0", "0.2", "0.4", "0.6", "0.8", "1", "1.5", "2", "3", "4", "5", "6", "7", "8", "9", "10" }; } }
        int IReportInfo.Default_NRC_Index { get { return 5; } }

        string[] IReportInfo.PV_Values { get { return new string[] { "-", "0.001", "0.005", "0.01", "0.05", "0.1" }; } }
        /// <summary>
        /// Index 4 picks "0.05" from PV_Values.
        /// </summary>
        int IReportInfo.Default_PV_Index { get { return 4; } }

        string IReportInfo.GeneGraphTitle { get { return "Target Gene Plot View (ID input)"; } }

        /// <summary>
        /// Builds a DataTable filter from three parts: the fold-change test chosen by foldType,
        /// control or external average NRC (log2) above normalizedRC, and the p-value test. The result is
        /// wrapped and must also have a non-zero FC. Example: sample S, Up, upfold 2, normalizedRC 1,
        /// pValue 0.05 gives "(([S_FC] &gt; 2) AND ([C_Avg_NRC_Log2] &gt; 1 OR [E_Avg_NRC_Log2]
        /// &gt; 1) AND [S_PV] &lt; 0.05) AND [S_FC] &lt;&gt; 0".
        /// </summary>
        public override string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue, FoldType foldType)
        {
            string expression = string.Empty;

            var controlName = this.GetControlName(sample);
            var externalName = this.GetExternalName(sample);

            if (foldType == FoldType.Both)
            {
                // Both keeps rows above upfold or below dnfold. With upfold 2 and dnfold 0.5, FC 3
                // and FC 0.4 pass but FC 1 does not.
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + "OR[" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Up)
            {
                // Numbers are written with the invariant culture, so 0.05 never turns into 0,05 in
                // the filter under a comma-decimal locale.
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Dn)
            {
                expression += "([" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }

            expression += " AND (";
            // The read-count test passes when either group's average is above normalizedRC. The
            // group names come from GetControlName and GetExternalName.
            expression += "[" + controlName + "_Avg_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + externalName + "_Avg_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            

            // A NaN pValue drops the p-value test.
            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            // Wrapping the expression before the last AND makes it one operand, so the FC <> 0
            // check applies on top of every fold branch.
            expression = "(" + expression + ")";
            expression += string.Format(" AND [{0}_FC] <> 0", sample);

            return expression;
        }

        /// <summary>
        /// This report offers no GO expression strings; all three expression members throw.
        /// </summary>
        string IReportGOGraph.GetTotalExpression(string go = "")
        {
            throw new NotSupportedException();
        }

        string IReportGOGraph.GetUpExpression(string sample, float foldChange, float normalizedRC, float pValue, string go)
        {
            throw new NotSupportedException();
        }

        string IReportGOGraph.GetDnExpression(string sample, float foldChange, float normalizedRC, float pValue, string go)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The total for a GO term is the gene group's whole list, with no significance filter.
        /// </summary>
        List<string> IReportGOGraph.GetTotalWithGeneSymbol(string go)
        {
            return this.GetGeneListWithGeneGroup(go);
        }

        List<string> IReportGOGraph.GetUpWithGeneSymbol(string sample, string go, Hashtable options)
        {
            string expression = string.Empty;
            var controlName = this.GetControlName(sample);
            var externalName = this.GetExternalName(sample);
            // Thresholds come from the report's own UPFoldchange, NormalizedRC and pValue.
            float foldchange = this.UPFoldchange;
            float avgRC = this.NormalizedRC;
            float pValue = this.pValue;

            // These are the same tests as GetSignificantExpression with FoldType.Up on raw FC, but
            // with no outer parentheses and with FC <> 0 placed before the p-value test.
            expression += "[" + sample + "_FC] > " + foldchange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + controlName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + externalName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += ") AND [" + sample + "_FC] <> 0";
            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            var signGenes = new List<string>();
            var rows = this.table.Select(expression);
            for (int i = 0; i < rows.Length; i++)
            {
                // The as cast yields null for a key value that is not a string.
                var id = rows[i][this.PrimaryKey] as string;
                signGenes.Add(id);
            }

            // Intersect drops duplicates and keeps the order of signGenes: significant [A, B, C]
            // with group [C, A] gives [A, C].
            var genes = signGenes.Intersect(this.GetGeneListWithGeneGroup(go)).ToList();
            return genes;
        }

        List<string> IReportGOGraph.GetDnWithGeneSymbol(string sample, string go, Hashtable options)
        {
            string expression = string.Empty;
            var controlName = this.GetControlName(sample);
            var externalName = this.GetExternalName(sample);
            // This mirrors GetUpWithGeneSymbol, using DNFoldchange and keeping FC below it.
            float foldchange = this.DNFoldchange;
            float avgRC = this.NormalizedRC;
            float pValue = this.pValue;
            expression += "[" + sample + "_FC] < " + foldchange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + controlName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + externalName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += ") AND [" + sample + "_FC] <> 0";
            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            var signGenes = new List<string>();
            var rows = this.table.Select(expression);
            for (int i = 0; i < rows.Length; i++)
            {
                var id = rows[i][this.PrimaryKey] as string;
                signGenes.Add(id);
            }

            var genes = signGenes.Intersect(this.GetGeneListWithGeneGroup(go)).ToList();
            return genes;
        }

        /// <summary>
        /// Returns each row's key as Report.Filter reads it, its PrimaryKey (ID). Fold change is
        /// tested on the log2 column, and the read-count threshold is fixed at 0. options must hold
        /// float values for "FoldChange(Log2)" and "pValue"; the default null throws.
        /// </summary>
        List<string> IReportVennController_3.GetUp(string sample, List<string> ids, FilterType type, Hashtable options = null)
        {
            string expression = string.Empty;
            var controlName = this.GetControlName(sample);
            var externalName = this.GetExternalName(sample);
            // Unboxing needs an exact float, so a boxed double or a missing key throws.
            float foldchange = (float)options["FoldChange(Log2)"];
            // The read-count threshold is fixed here: groups C and E give "[C_Avg_NRC_Log2] > 0 OR
            // [E_Avg_NRC_Log2] > 0".
            float avgRC = 0.0f;
            float pValue = (float)options["pValue"];

            // For example, sample S with FoldChange(Log2) 1 and pValue 0.05 gives "[S_FC_Log2] > 1
            // AND (... > 0 OR ... > 0) AND [S_FC] <> 0 AND [S_PV] < 0.05".
            expression += "[" + sample + "_FC_Log2] > " + foldchange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + controlName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + externalName + "_Avg_NRC_Log2] > " + avgRC.ToString(CultureInfo.InvariantCulture);
            expression += ") AND [" + sample + "_FC] <> 0";
            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            var signGenes = new List<string>();
            var rows = this.table.Select(expression);
            for (int i = 0; i < rows.Length; i++)
            {
                signGenes.Add(rows[i][this.PrimaryKey] as string);
            }
            // An empty ids list keeps every significant ID; otherwise only IDs in the selected
            // gene groups, chosen according to type, remain.
            if (ids.Count > 0)
            {
                signGenes = signGenes.Intersect(this.GetGeneListWithSelectGeneGroup(ids, type)).ToList();
            }
            return signGenes;
        }

        /// <summary>
        /// Filters only on log2 FC below the FoldChange(Log2) value and on the p-value, with no
        /// read-count or FC &lt;&gt; 0 test. The threshold is used as given, so -1 keeps log2 FC
        /// below -1.
        /// </summary>
        List<string> IReportVennController_3.GetDn(string sample, List<string> ids, FilterType type, Hashtable options = null)
        {
            string expression = string.Empty;
            var controlName = this.GetControlName(sample);
            var externalName = this.GetExternalName(sample);
            float foldchange = (float)options["FoldChange(Log2)"];
            // options must also hold a float under "ReadCount(Log2)", or this unboxing throws.
            float avgRC = (float)options["ReadCount(Log2)"];
            float pValue = (float)options["pValue"];

            expression = "[" + sample + "_FC_Log2] < " + foldchange.ToString(CultureInfo.InvariantCulture);

            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            var signGenes = new List<string>();
            var rows = this.table.Select(expression);
            for (int i = 0; i < rows.Length; i++)
            {
                signGenes.Add(rows[i][this.PrimaryKey] as string);
            }
            if (ids.Count > 0)
            {
                signGenes = signGenes.Intersect(this.GetGeneListWithSelectGeneGroup(ids, type)).ToList();
            }
            return signGenes;
        }

        /// <summary>
        /// A new two-entry map is built on each read: Chart1 gets the normalized RC title and
        /// Chart2 gets the log2 fold-change title.
        /// </summary>
        Dictionary<string, string> IReportGeneGraph.AxisYTitle
        {
            get
            {
                var axisYTitle = new Dictionary<string, string>();
                axisYTitle.Add("Chart1", "Average of Normalized RC (log2)");
                axisYTitle.Add("Chart2", "Fold Change (log2)");
                return axisYTitle;
            }
        }

        /// <summary>
        /// key is used as a one-based row index, as in GetExpressionValue. Keys below 1 give an
        /// empty string, and non-numeric text throws. Returns each comparison's FC joined by
        /// commas, e.g. "2,0.5".
        /// </summary>
        string IReportGeneGraph.GetFoldchange(string key)
        {
            // A null key converts to 0 and so returns an empty string.
            int rowNumber = Convert.ToInt32(key);
            if (rowNumber > 0)
            {
                var row = this.table.Rows[rowNumber - 1];
                var foldChangeList = new List<float>();
                foreach (var compare in this.compareList)
                {
                    // Each _FC cell must hold a double; DBNull makes the unboxing throw. Values
                    // follow compareList order.
                    var foldchange = (double)row[compare + "_FC"];
                    foldChangeList.Add((float)foldchange);
                }

                return string.Join(",", foldChangeList.ToArray());
            }

            return string.Empty;
        }

        /// <summary>
        /// key is a one-based row number. A value of 0 or less returns an empty string, and a
        /// number past the last row throws.
        /// </summary>
        string IReportGeneGraph.GetExpressionValue(string key)
        {
            int rowNumber = Convert.ToInt32(key);
            if (rowNumber > 0)
            {
                
                var row = this.table.Rows[rowNumber - 1];

                List<string> samples = new List<string>(); 

                foreach (var compare in this.compareList)
                {
                    // Collects each comparison's control and external names. Distinct keeps first
                    // occurrences, so two comparisons sharing control C with externals E1 and E2
                    // give [C, E1, E2].
                    var control = this.GetControlName(compare);
                    var external = this.GetExternalName(compare);
                    samples.Add(control);
                    samples.Add(external);
                }
                samples = samples.Distinct().ToList();
                var expValues = new List<string>();
                foreach (var sample in samples)
                {
                    // Every distinct name needs an _Avg_NRC_Log2 column holding doubles.
                    var nrcValue = (double)row[sample + "_Avg_NRC_Log2"];
                    // Each entry takes the form name|value, giving for example
                    // "C|3.2,E1|5.1,E2|4".
                    expValues.Add(sample + "|" + nrcValue.ToString());
                }
                return string.Join(",", expValues.ToArray());
            }
            return string.Empty;
        }

        string IReportGeneGraph.ErrorMassage
        {
            // With PrimaryKey "ID" this reads "Please use [ID] number.".
            get { return "Please use [" + this.PrimaryKey + "] number."; }
        }

        /// <summary>
        /// Both updater members return false without touching the table, so this report is not
        /// updated in place.
        /// </summary>
        bool IReportUpdater.IsUpdateable()
        {
            return false;
        }

        bool IReportUpdater.UpdateReport()
        {
            return false;
        }
    }
}
