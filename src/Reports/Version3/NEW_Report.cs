/*
 * Report variant whose primary key is the ID column. It builds DataTable filter expressions over
 * per-sample columns, named from the sample and its control and test names with the suffixes _FC,
 * _FC_Log2, _NRC_Log2 and _PV. The GO-graph methods return either expressions for the model to run
 * or ID lists already intersected with a gene group. The Venn methods read their thresholds from
 * an options table. The gene-graph methods look up one row by ID and format its values as
 * comma-separated text. All of them read the table and compareList that Report.GenerateReportData
 * fills, so that load must happen first.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace ExcelAddIn1.Reports.Version3
{
    public class NEW_Report : Report, IReportInfo, IReportController, IReportGOGraph, IReportVennController_3, IReportVennController, IReportGeneGraph
    {
        public NEW_Report(ReportInfo ri) : base(ri)
        {
            // Every lookup in this class reads rows[i][PrimaryKey] as the gene ID, so the table
            // needs a string "ID" column.
            PrimaryKey = "ID";
            
        }
        //========================IReportInfo
        string IReportInfo.FC_Title_Values { get { return "Fold change"; } }
        string IReportInfo.B_Controller_Title { get { return "Normalized RC (log2)"; } }
        string IReportInfo.C_Controller_Title { get { return "p-value"; } }
        string[] IReportInfo.FC_Values { get { return new string[] { "1.3", "1.5", "2", "3", "4" }; } }
        /// <summary>
        /// Default_FC_Index 2 selects "2" from FC_Values, Default_NRC_Index 5 selects "1" from
        /// NRC_Values, and Default_PV_Index 0 selects "-" from PV_Values.
        /// </summary>
        int IReportInfo.Default_FC_Index { get { return 2; } }
        string[] IReportInfo.NRC_Values { get { return new string[] { "0", "0.2", "0.4", "0.6", "0.8", "1", "1.5", "2", "3", "4", "5", "6", "7", "8", "9", "10" }; } }
        int IReportInfo.Default_NRC_Index { get { return 5; } }
        string[] IReportInfo.PV_Values { get { return new string[] { "-", "0.001", "0.005", "0.01", "0.05", "0.1" }; } }
        int IReportInfo.Default_PV_Index { get { return 0; } }
        string IReportInfo.GeneGraphTitle { get { return "Selected Gene Plot (Gene Symbol)"; } }
        //========================IReportInfo

        public override string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue, FoldType foldType = FoldType.Both)
        {
            // Unlike Report.GetSignificantExpression, this override adds a p-value clause and
            // leaves out the trailing "[S_FC] <> 0" test.
            string expression = string.Empty;

            // The control and test names pick the two read-count columns; a gene passes the
            // read-count part if either side is above normalizedRC.
            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            if (foldType == FoldType.Both)
            {
                // The invariant culture keeps the decimal separator as '.', which the DataTable
                // expression parser needs whatever the user's regional settings are.
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + "OR[" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Up)
            {
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Dn)
            {
                expression += "([" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }

            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            // A NaN pValue leaves out the p-value test. For example, sample S, FoldType.Up, upfold
            // 2, normalizedRC 1 and pValue 0.05 give "(([S_FC] > 2) AND ([C_NRC_Log2] > 1 OR
            // [T_NRC_Log2] > 1) AND [S_PV] < 0.05)", with C and T the control and test names.
            if (!float.IsNaN(pValue))
            {
                expression += " AND [" + sample + "_PV] < " + pValue.ToString(CultureInfo.InvariantCulture);
            }
            return "(" + expression + ")";
        }

        //================================IReportGOGraph
        string IReportGOGraph.GetTotalExpression(string go = "")
        {
            // An empty or null group name returns an empty string, which DataTable.Select treats
            // as no filter, so every row is counted.
            string expression = "";
            if (!string.IsNullOrEmpty(go))
            {
                expression += "[" + go + "] = 'O'";
            }
            return expression;
        }

        /// <summary>
        /// foldChange and normalizedRC fall back to the report's current fold and read-count settings while left at
        /// float.MinValue, and pValue is not read. Example: foldChange = 3 gives "[S_FC] &gt; 3 AND (...)" with
        /// the report's NormalizedRC.
        /// </summary>
        string IReportGOGraph.GetUpExpression(string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN, string go = "")
        {
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            float UpFoldChange = float.MinValue == foldChange ? base.UPFoldchange : foldChange;
            float NormaizedValue = float.MinValue == normalizedRC ? base.NormalizedRC : normalizedRC;

            // The group clause comes first and is joined with AND, so go "G" gives a result
            // starting "[G] = 'O' AND [S_FC] > ..."; the brackets let group names containing
            // spaces be used as column names.
            if (!string.IsNullOrEmpty(go))
            {
                expression += "[" + go + "] = 'O'";
                expression += " AND ";

            }

            expression += "[" + sample + "_FC] > " + UpFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            return expression;
        }

        string IReportGOGraph.GetDnExpression(string sample, float foldChange = float.MinValue, float normalizedRC = float.MinValue, float pValue = float.NaN, string go = "")
        {
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            // Mirror of GetUpExpression that tests "<" against the down fold, falling back to
            // base.DNFoldchange while foldChange is float.MinValue.
            float DnFoldChange = float.MinValue == foldChange ? base.DNFoldchange : foldChange;
            float NormaizedValue = float.MinValue == normalizedRC ? base.NormalizedRC : normalizedRC;

            if (!string.IsNullOrEmpty(go))
            {
                expression += "[" + go + "] = 'O'";
                expression += " AND ";
            }

            expression += "[" + sample + "_FC] < " + DnFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            return expression;
        }

        List<string> IReportGOGraph.GetTotalWithGeneSymbol(string go)
        {
            
            // Group membership comes from the base report's gene-group lookup; the up and down
            // lists are later cut down to this same list.
            return GetGeneListWithGeneGroup(go);
        }

        List<string> IReportGOGraph.GetUpWithGeneSymbol(string sample, string go, System.Collections.Hashtable options)
        {
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            // Thresholds always come from the report's current settings, and options is not read.
            float UpFoldChange = base.UPFoldchange;
            float NormaizedValue = base.NormalizedRC;

            expression += "[" + sample + "_FC] > " + UpFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            var list = new List<string>();
            string pk = string.Empty;
            // The filter runs over the whole table with no group clause. Group membership is
            // applied afterwards by the Intersect below, which also drops duplicate IDs and keeps
            // the order of the selected rows.
            DataRow[] rows = table.Select(expression); // List<dataRow>
            for (int i = 0; i < rows.Length; ++i)
            {
                pk = rows[i][PrimaryKey] as string; // ID에서 값 추출
                list.Add(pk); // list 에 추가
            }
            //====== Up과를 동시에 만족하는 ID가 만들어졌고========
            list = list.Intersect(GetGeneListWithGeneGroup(go)).ToList(); // 리포트 전체 Gene 별로 체크된 Gene그룹 중 무엇인지 골라내서 리스트 가져온 것과 Up파라미터에 속하는 gene리스트의 교집합을 추출
            return list; //up버튼에 속하면서 체크되어있는 gene그룹에 속하는 compareList 반환
        }

        List<string> IReportGOGraph.GetDnWithGeneSymbol(string sample, string go, System.Collections.Hashtable options)
        {
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            // Mirrors GetUpWithGeneSymbol with "<" against base.DNFoldchange; DNFoldchange 0.5 and
            // NormalizedRC 1 keep rows with [S_FC] < 0.5 where either side's log2 read count is
            // above 1.
            float DnFoldChange = base.DNFoldchange;
            float NormaizedValue = base.NormalizedRC;

            expression += "[" + sample + "_FC] < " + DnFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            var list = new List<string>();
            string pk = string.Empty;
            DataRow[] rows = table.Select(expression); // List<dataRow>
            for (int i = 0; i < rows.Length; ++i)
            {
                pk = rows[i][PrimaryKey] as string; // ID에서 값 추출
                list.Add(pk); // list 에 추가
            }
            //====== Dn과를 동시에 만족하는 ID가 만들어졌고========
            list = list.Intersect(GetGeneListWithGeneGroup(go)).ToList(); // 리포트 전체 Gene 별로 체크된 Gene그룹 중 무엇인지 골라내서 리스트 가져온 것과 Dn파라미터에 속하는 gene리스트의 교집합을 추출
            return list;
        }
        //================================IReportGOGraph

        //IReportVennController_3
        List<string> IReportVennController_3.GetUp(string sample, List<string> ids, FilterType type, System.Collections.Hashtable options = null)
        {
            // Tests the log2 fold-change column rather than _FC. options must be non-null and hold
            // both "FoldChange(Log2)" and "ReadCount(Log2)" as boxed float values; otherwise the
            // lookup or the unboxing cast throws.
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            float UpFoldChange = (float)options["FoldChange(Log2)"];
            float NormaizedValue = (float)options["ReadCount(Log2)"];

            expression += "[" + sample + "_FC_Log2] > " + UpFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            var list = new List<string>();
            string pk = string.Empty;
            // An empty ids list skips the intersect and returns every row that passes the
            // thresholds; otherwise only IDs in the selected groups, combined by type, are kept.
            DataRow[] rows = table.Select(expression); // List<dataRow>
            for (int i = 0; i < rows.Length; ++i)
            {
                pk = rows[i][PrimaryKey] as string; // ID에서 값 추출
                list.Add(pk); // list 에 추가
            }
            //====== Up과를 동시에 만족하는 ID가 만들어졌고========
            
            if (ids.Count > 0)
            {
                // 리포트에 체크된 gene그룹에 속한 리스트와 dataRow로부터 추출된 list의 교집합을 추출
                list = list.Intersect(GetGeneListWithSelectGeneGroup(ids, type)).ToList(); 
            }
            return list; //up버튼에 속하면서 체크되어있는 gene그룹에 속하는 string List 반환
        }

        List<string> IReportVennController_3.GetDn(string sample, List<string> ids, FilterType type, System.Collections.Hashtable options = null)
        {
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            // The same "FoldChange(Log2)" value serves as the down threshold, so a value of -1
            // keeps rows with [S_FC_Log2] below -1.
            float DnFoldChange = (float)options["FoldChange(Log2)"];
            float NormaizedValue = (float)options["ReadCount(Log2)"];

            expression = "[" + sample + "_FC_Log2] < " + DnFoldChange.ToString(CultureInfo.InvariantCulture);
            expression += "AND (";
            expression += "[" + control + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + NormaizedValue.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            var list = new List<string>();
            string pk = string.Empty;
            DataRow[] rows = table.Select(expression); // List<dataRow>
            for (int i = 0; i < rows.Length; ++i)
            {
                pk = rows[i][PrimaryKey] as string; // ID에서 값 추출
                list.Add(pk); // list 에 추가
            }
            //====== Dn과를 동시에 만족하는 ID가 만들어졌고========
            if (ids.Count > 0)
            {
                list = list.Intersect(GetGeneListWithSelectGeneGroup(ids, type)).ToList(); // 리포트에 체크된 gene그룹에 속한 리스트와 Dn파라미터에 속하는 gene리스트의 교집합을 추출
            }
            return list;
        }

        //IReportGeneGraph

        Dictionary<string, string> IReportGeneGraph.AxisYTitle
        {
            // A new dictionary is built on every read, so a caller may change it without affecting
            // later reads.
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("Chart1", "Normalized RC (log2)");
                dic.Add("Chart2", "Fold Change (log2)");
                return dic;
            }
        }

        string IReportGeneGraph.GetFoldchange(string key)
        {
            string pk;
            // int.MinValue marks "not found". The scan compares each row's PrimaryKey with key and
            // stops at the first match, so a duplicate ID returns the first row's values.
            int index = int.MinValue;

            for (int i = 0; i < table.Rows.Count; ++i)
            {
                pk = table.Rows[i][base.PrimaryKey] as string;
                if (pk == key)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                var record = table.Rows[index];

                var list = new List<float>();

                // Gives one value per compared sample, in compareList order; each _FC cell must
                // hold a double, or the unboxing cast throws. Under a culture using '.' decimals,
                // fold changes 2.5 and 0.4 give "2.5,0.4".
                foreach (var sample in compareList)
                {
                    
                    double fc = (double)record[sample + "_FC"];
                    list.Add((float)fc);
                }
                return string.Join(",", list.ToArray());
            }
            return string.Empty;
        }

        string IReportGeneGraph.GetExpressionValue(string key)
        {
            string pk;
            
            int index = int.MinValue;

            for (int i = 0; i < table.Rows.Count; ++i)
            {
                pk = table.Rows[i][base.PrimaryKey] as string;
                if (pk == key)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                var record = table.Rows[index];

                var names = new List<string>();

                // Gathers the control and test names of every compared sample; Distinct then
                // removes a control shared by several samples so it is listed once.
                foreach (var name in compareList)
                {
                    string control = GetControlName(name);
                    string test = GetExternalName(name);
                    names.Add(control);
                    names.Add(test);
                }

                names = names.Distinct().ToList();

                var list = new List<string>();

                foreach (var name in names)
                {
                    // Each entry is "name|value" with the value formatted in the current culture,
                    // e.g. "C|7.25,T|8.1"; the cell must hold a double for the cast to succeed.
                    double value = (double)record[name + "_NRC_Log2"];
                    list.Add(name + "|" + value.ToString());
                }
                return string.Join(",", list.ToArray());
            }
            return string.Empty;
        }

        string IReportGeneGraph.ErrorMassage { get { return "Please use [" + PrimaryKey + "] number."; } }
    }
}
