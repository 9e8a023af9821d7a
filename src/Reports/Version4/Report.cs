/*
 * Base report that loads a sheet's stored JSON into a DataTable and three gene-group dictionaries,
 * and turns user thresholds into DataTable.Select filter strings. GenerateReportData builds the
 * table once and caches it. The group dictionaries it fills back QuickGos, CellType and HVG, and
 * ApplyChangedReportData writes them back to properties. Update and Filter run a filter over the
 * table, collect PrimaryKey values and intersect them with the selected gene groups' genes. They
 * pass the result to FilterWithKey, or call FilterNoData when nothing is left. SingleCell
 * overrides the significance filter with its own columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Globalization;

namespace ExcelAddIn1.Reports.Version4
{
    public abstract class Report : BaseReport
    {
        public override List<string> QuickGos
        {
            get
            {
                // ToList copies the keys, so callers can change the returned list without touching
                // the dictionary.
                return this.geneGroupDict.Keys.ToList();
            }
        }

        public override List<string> CellType
        {
            get
            {
                return this.geneGroupDict2.Keys.ToList();
            }
        }

        public override List<string> HVG
        {
            get
            {
                return this.geneGroupDict3.Keys.ToList();
            }
        }

        public Report(ReportInfo ri) : base(ri)
        {
        }

        public override DataTable GenerateReportData()
        {
            // Later calls return the cached table without re-reading properties or reloading gene
            // groups.
            if (this.table != null)
            {
                return this.table;
            }

            this.compareList = JsonConvert.DeserializeObject<List<string>>(Info.SampleList);
            this.hvg = JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList_HVG);

            // DataHeaders is a JSON list of column names, and each name is also a property key
            // whose value is that column's JSON value list.
            List<string> tableHeaders = JsonConvert.DeserializeObject<List<string>>(Info.GetProperties("DataHeaders"));

            Dictionary<string, List<object>> originData = new Dictionary<string, List<object>>();
            foreach (var c in tableHeaders)
            {
                originData.Add(c, JsonConvert.DeserializeObject<List<object>>(Info.GetProperties(c)));
            }

            this.table = DictionaryToDataTable.ConvertTo(originData, "DataTable", false);

            //Gene Group
            this.geneGroupList = JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList);

            // A JSON null list becomes an empty one, so the loop below runs zero times.
            if (this.geneGroupList == null)
                this.geneGroupList = new List<string>();

            // Each group name is itself a property key holding that group's JSON; names with an
            // empty value are skipped.
            foreach (string key in this.geneGroupList)
            {
                string value = Info.GetProperties(key);
                if (!string.IsNullOrEmpty(value))
                {
                    // A parse failure, or a name listed twice (Add throws on the duplicate), is
                    // shown in a message box, and the loop goes on to the next group.
                    try
                    {
                        GeneGroupInfo info = JsonConvert.DeserializeObject<GeneGroupInfo>(value);
                        this.geneGroupDict.Add(key, info);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }

            //Cell Type
            this.geneGroupList_CT = JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList_CT);

            if (this.geneGroupList_CT == null)
                this.geneGroupList_CT = new List<string>();

            foreach (string key in this.geneGroupList_CT)
            {
                string value = Info.GetProperties(key);
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        GeneGroupInfo2 info = JsonConvert.DeserializeObject<GeneGroupInfo2>(value);
                        this.geneGroupDict2.Add(key, info);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            //highly variable gene
            this.geneGroupList_HVG = JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList_HVG);

            if (this.geneGroupList_HVG == null)
                this.geneGroupList_HVG = new List<string>();

            foreach (string key in this.geneGroupList_HVG)
            {
                string value = Info.GetProperties(key);
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        GeneGroupInfo3 info = JsonConvert.DeserializeObject<GeneGroupInfo3>(value);
                        this.geneGroupDict3.Add(key, info);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            // Set only when loading gets this far; an exception outside the try blocks, such as a
            // bad DataHeaders value, leaves it unset.
            this.isOpenSuccessed = true;
            return this.table;
        }

        public override void ApplyChangedReportData()
        {
            // Mirrors GenerateReportData: the key list goes under GeneGroupList, and each group's
            // JSON goes under its own name, where loading looks for it.
            ExcelUtils.SetProperties(this.Sheet, "GeneGroupList", JsonConvert.SerializeObject(this.geneGroupDict.Keys));
            foreach (var item in this.geneGroupDict)
            {
                ri.SetProperties(item.Key, JsonConvert.SerializeObject(item.Value));
            }

            //Cell Type
            ExcelUtils.SetProperties(this.Sheet, "GeneGroupList_CT", JsonConvert.SerializeObject(this.geneGroupDict2.Keys));
            foreach (var item in this.geneGroupDict2)
            {
                ri.SetProperties(item.Key, JsonConvert.SerializeObject(item.Value));
            }
            //highly variable gene
            ExcelUtils.SetProperties(this.Sheet, "GeneGroupList_HVG", JsonConvert.SerializeObject(this.geneGroupDict3.Keys));
            foreach (var item in this.geneGroupDict3)
            {
                ri.SetProperties(item.Key, JsonConvert.SerializeObject(item.Value));
            }
        }

        public override bool AddGeneGroup(string groupName, GeneGroupInfo data)
        {
            // An existing name keeps its group and the call returns false. A new group reaches
            // stored properties only when ApplyChangedReportData runs.
            if (this.geneGroupDict.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                this.geneGroupDict.Add(groupName, data);

                return true;
            }
        }
        //Cell Type
        public override bool AddGeneGroup2(string groupName, GeneGroupInfo2 data)
        {
            if (this.geneGroupDict2.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                this.geneGroupDict2.Add(groupName, data);

                return true;
            }
        }
        //highly variable gene
        public override bool AddGeneGroup3(string groupName, GeneGroupInfo3 data)
        {
            if (this.geneGroupDict3.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                this.geneGroupDict3.Add(groupName, data);

                return true;
            }
        }

        public override string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue, FoldType foldType)
        {
            // Example, sample S1, upfold 1.5, normalizedRC 2, FoldType.Up: (([S1_FC] > 1.5) AND
            // ([C_NRC_Log2] > 2 OR [E_NRC_Log2] > 2)) AND [S1_FC] <> 0, with C and E the sample's
            // control and external names.
            string expression = string.Empty;
            string control_name = GetControlName(sample);
            string external_name = GetExternalName(sample);

            if (foldType == FoldType.Both)
            {
                // InvariantCulture keeps '.' as the decimal separator that the Select expression
                // parser expects, whatever the user's locale.
                expression += "([" + sample + "_FC]" + " > " + upfold.ToString(CultureInfo.InvariantCulture) + "OR[" + sample + "_FC]" + " < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Up)
            {
                expression += "([" + sample + "_FC]" + " > " + upfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (foldType == FoldType.Dn)
            {
                expression += "([" + sample + "_FC]" + " < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }

            expression += " AND (";
            expression += "[" + control_name + "_NRC_Log2]" + " > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + external_name + "_NRC_Log2]" + " > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += ")";

            // Rows whose fold change is exactly zero are excluded in every fold mode.
            return "(" + expression + ") AND [" + sample + "_FC] <> 0";
        }

        /// <summary>
        /// Example: goList G1, G2 with a FilterType member named OR gives ([G1] = 'O' OR [G2] =
        /// 'O'). The member name is inserted as the operator, and an empty goList gives ().
        /// </summary>
        public override string GetGOFilterExpression(List<string> goList, FilterType type)
        {
            string expression = string.Empty;
            int index = 0;
            int last = goList.Count;
            for (index = 0; index < last; index++)
            {
                if (index == 0)
                {
                    expression += "[" + goList[index] + "] = 'O'";
                }
                else
                {
                    expression += " " + type.ToString() + " ";
                    expression += "[" + goList[index] + "] = 'O'";
                }
            }

            return "(" + expression + ")";
        }

        public override void Update(FoldType foldType = FoldType.Both)
        {
            List<string> ids = new List<string>();
            string key;
            DataRow[] rows = null;

            try
            {
                string expression = String.Empty;

                // Only the first selected sample feeds the filter; any further selected samples do
                // not change it.
                if (this.SelectedSampleCount > 0)
                {
                    if (!string.IsNullOrEmpty(expression))
                        expression += " AND ";

                    expression += this.GetSignificantExpression(
                        this.selectSampleList[0],
                        this.UPFoldchange,
                        this.DNFoldchange,
                        this.NormalizedRC,
                        this.pValue,
                        foldType
                    );
                }

                // With groups selected but no sample, expression stays empty, and
                // DataTable.Select("") returns every row, so the result is the selected groups'
                // genes that exist in the table.
                if (this.SelectedGeneGroupCount != 0 || this.SelectedSampleCount != 0)
                {
                    rows = this.table.Select(expression);

                    for (int index = 0; index < rows.Length; index++)
                    {
                        key = rows[index][this.PrimaryKey] as string;
                        ids.Add(key);
                    }

                    if (this.SelectedGeneGroupCount != 0)
                    {
                        // If the group lookup returns null, the null-conditional chain leaves ids
                        // null and control reaches FilterNoData. Intersect keeps the group list's
                        // order and drops duplicates.
                        ids = this.GetGeneListWithSelectGeneGroup(GeneGroupFilterType)?.Intersect(ids).ToList();
                    }

                    if (ids?.Count > 0)
                    {
                        this.FilterWithKey(ids.ToArray(), true);
                    }
                    else
                    {
                        FilterNoData(true);
                    }
                }
                else
                {
                    // With neither samples nor groups selected, the whole table is shown.
                    this.FilterAllData(true);
                }
            }
            catch (Exception ex)
            {
                // A bad filter string, or any other failure, is reported in a message box instead
                // of being thrown.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Takes a ready filter string and, unlike Update, has no try/catch, so Select errors reach
        /// the caller. It also records the ids in UserInfo.FindIDS, which VennDiagramModel.Make
        /// reads.
        /// </summary>
        public override void Filter(string expression)
        {
            List<string> ids = new List<string>();
            string key;
            DataRow[] rows = null;

            rows = this.table.Select(expression);
            for (int index = 0; index < rows.Length; index++)
            {
                // Keys are the PrimaryKey column, as in Update, the gene groups and FilterWithKey.
                key = rows[index][this.PrimaryKey] as string;
                ids.Add(key);
            }

            if (this.SelectedGeneGroupCount != 0)
            {
                ids = this.GetGeneListWithSelectGeneGroup(GeneGroupFilterType)?.Intersect(ids).ToList();
            }

            if (ids?.Count > 0)
            {
                UserInfo.FindIDS = ids;
                this.FilterWithKey(ids.ToArray(), true);
            }
            else
            {
                // FindIDS is replaced even when the result is empty or null.
                UserInfo.FindIDS = ids;
                FilterNoData(true);
            }
        }
    }
}
