/*
 * Loads a report's data and gene groups from stored JSON properties into a DataTable and three
 * group dictionaries, writes the groups back, and filters the visible rows by significance
 * thresholds and selected groups. GenerateReportData does its work once per instance. It builds
 * the table from the DataHeaders columns, reads the standard and CT groups by name, and derives
 * one HVG group per sample from the p-value columns. Update and Filter select rows with DataTable
 * expressions, intersect the matching IDs with the selected gene groups, and pass the result to
 * the base filter calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace ExcelAddIn1.Reports.Version3
{
    public abstract class Report : BaseReport
    {
        /// <summary>
        /// Each list is a fresh copy of the dictionary keys, so changing it does not add or remove
        /// groups.
        /// </summary>
        public override List<string> QuickGos { get => geneGroupDict.Keys.ToList(); }
        public override List<string> CellType { get => geneGroupDict2.Keys.ToList(); }
        public override List<string> HVG { get => geneGroupDict3.Keys.ToList(); }

        public Report(ReportInfo ri) : base(ri)
        {
        }

        public override DataTable GenerateReportData()
        {
            // The table is cached: later calls return it unchanged and skip all group loading,
            // including the HVG derivation below.
            if (table != null)
            { return table; }

            compareList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Info.SampleList);

            // DataHeaders names each column, and each column's values are stored as a separate
            // JSON array property under that header's name.
            var dataHeaders = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Info.GetProperties("DataHeaders"));

            Dictionary<string, List<object>> dict = new Dictionary<string, List<object>>();

            foreach (string header in dataHeaders)
            {
                dict.Add(header, Newtonsoft.Json.JsonConvert.DeserializeObject<List<object>>(Info.GetProperties(header)));
            }

            table = DictionaryToDataTable.ConvertTo(dict, "DataTable", false);


            geneGroupList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList);

            // A missing group list deserializes to null and is replaced by an empty list, so no
            // standard groups are loaded.
            if (geneGroupList == null)
                geneGroupList = new List<string>();

            foreach (var groupName in geneGroupList)
            {
                var data = Info.GetProperties(groupName);
                // Groups with no stored data are skipped. A group that fails to parse, or whose
                // name is already present, is reported in a message box, and loading goes on with
                // the next group.
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {

                        var geneGroupInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GeneGroupInfo>(data);
                        geneGroupDict.Add(groupName, geneGroupInfo);
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.ToString());
                    }
                }
            }

            //=========2021/10/04 CT Gene 그룹 추가
            geneGroupList_CT = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList_CT);

            if (geneGroupList_CT == null) geneGroupList_CT = new List<string>(); // geneGroupList_CT가 null 이면 new List<string> 반환 

            foreach (var groupName in geneGroupList_CT)
            {
                var data = Info.GetProperties(groupName);
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        // Same handling as the standard groups, but parsed as GeneGroupInfo2 into
                        // geneGroupDict2.
                        var geneGroupInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GeneGroupInfo2>(data);
                        geneGroupDict2.Add(groupName, geneGroupInfo);
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.ToString());
                    }
                }
            }
            //===========2021/10/04 CT Gene 그룹 추가

            //=============2021/10/11 HVG Gene Group 생성/저장
            
            var sampleCols = new List<string>();
            var pValueCols = new List<string>();
            
            //Dictionary<string, List<object>> 의 key 중 pValue인 애들 박아놓기
            foreach (var col in dict.Keys)
            {
                // Every header containing "_PV" counts as a p-value column, and the text before
                // the first '/' is taken as its sample: "A/B_PV" yields sample "A", and a header
                // with no '/' is used whole.
                if (col.Contains("_PV"))
                {
                    string[] splitted = col.Split('/');
                    sampleCols.Add(splitted[0]);
                    pValueCols.Add(col);
                }
            }

            if (geneGroupList_HVG == null) geneGroupList_HVG = new List<string>();
            int pValueColsCount = 0;
            // sampleCols and pValueCols are filled in step, so the n-th sample pairs with the n-th
            // p-value column; pValueColsCount advances once per sample as that column is found.
            foreach(var tempSample in sampleCols)
            {
                try
                {
                    List<string> tempHVG = new List<string>();
                    foreach (var record in dict)
                    {
                        if (pValueCols[pValueColsCount] == record.Key && pValueCols.Count!=pValueColsCount) // 현재 dictionary가 원하는 pValue 열이고, pValue check텀이 끝나지 않았을 때
                        {
                            pValueColsCount++;
                            int index = 0;
                            foreach (object pValue in record.Value) 
                            {
                                index++; //A행부터 반환됨
                                if (pValue != null && Convert.ToDouble(pValue) < 0.05)
                                {
                                    tempHVG.Add(index.ToString());
                                }
                            }
                            break;
                        }
                    }
                    // These groups are derived on each first load rather than read back from the
                    // workbook. A sample compared with several others gets one group holding the
                    // genes of all its p-value columns.
                    GeneGroupInfo3 geneGroupInfo_HVG = new GeneGroupInfo3(tempSample, tempHVG, System.Windows.Media.Colors.OrangeRed);
                    if (geneGroupDict3.ContainsKey(tempSample))
                        geneGroupDict3[tempSample].GroupIDs3 = geneGroupDict3[tempSample].GroupIDs3.Union(tempHVG).ToList();
                    else
                        geneGroupDict3.Add(tempSample, geneGroupInfo_HVG);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }
            //=============2021/10/11 HVG Gene Group 생성/저장

            isOpenSuccessed = true;
            // This line is reached even when group parsing failed, because those errors are caught
            // above; isOpenSuccessed therefore only marks that the table was built.
            return table;
        }

        public override void ApplyChangedReportData()
        {
            // Each dictionary's name list goes to the sheet, and each group's JSON is stored
            // through ri under the group's own name.
            ExcelUtils.SetProperties(Sheet, "GeneGroupList", Newtonsoft.Json.JsonConvert.SerializeObject(geneGroupDict.Keys));
            foreach (var item in geneGroupDict)
            {
                ri.SetProperties(item.Key, Newtonsoft.Json.JsonConvert.SerializeObject(item.Value));
            }


            //=====2021/10/04 CT Gene 그룹 추가
            ExcelUtils.SetProperties(Sheet, "GeneGroupList_CT", Newtonsoft.Json.JsonConvert.SerializeObject(geneGroupDict2.Keys));
            foreach (var item in geneGroupDict2)
            {
                ri.SetProperties(item.Key, Newtonsoft.Json.JsonConvert.SerializeObject(item.Value));
            }
            //=====2021/10/04 CT Gene 그룹 추가


            //=====2021/10/11 HVG Gene 그룹 추가
            ExcelUtils.SetProperties(Sheet, "GeneGroupList_HVG", Newtonsoft.Json.JsonConvert.SerializeObject(geneGroupDict3.Keys));
            foreach (var item in geneGroupDict3)
            {
                ri.SetProperties(item.Key, Newtonsoft.Json.JsonConvert.SerializeObject(item.Value));
            }
            //=====2021/10/11 HVG Gene 그룹 추가
        }

        //==============================2021/08/11 geneGroupList에 Add하고,dictionary에 추가====================
        public override bool AddGeneGroup(string groupName, GeneGroupInfo data)
        {
            // A duplicate name returns false and leaves the stored group unchanged; AddGeneGroup2
            // and AddGeneGroup3 do the same for the CT and HVG dictionaries.
            if (geneGroupDict.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                geneGroupDict.Add(groupName, data);
                return true;
            }
        }

        public override bool AddGeneGroup2(string groupName, GeneGroupInfo2 data)
        {
            if (geneGroupDict2.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                geneGroupDict2.Add(groupName, data);
                return true;
            }
        }

        public override bool AddGeneGroup3(string groupName, GeneGroupInfo3 data)
        {
            if (geneGroupDict3.ContainsKey(groupName))
            {
                return false;
            }
            else
            {
                geneGroupDict3.Add(groupName, data);
                return true;
            }
        }
        //==============================2021/08/11 geneGroupList에 Add하고, dictionary에 추가====================


        public override string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue,FoldType foldType)
        {
            // pValue is not read here. For example, sample S, FoldType.Dn, dnfold 0.5 and
            // normalizedRC 1 give "(([S_FC] < 0.5) AND ([C_NRC_Log2] > 1 OR [T_NRC_Log2] > 1)) AND
            // [S_FC] <> 0".
            string expression = string.Empty;

            string control = GetControlName(sample);
            string test = GetExternalName(sample);

            if(foldType == FoldType.Both)
            {
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + "OR[" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if(foldType == FoldType.Up)
            {
                expression += "([" + sample + "_FC] > " + upfold.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if(foldType == FoldType.Dn)
            {
                expression += "([" + sample + "_FC] < " + dnfold.ToString(CultureInfo.InvariantCulture) + ")";
            }

            expression += " AND (";
            expression += "[" + control + "_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += " OR ";
            expression += "[" + test + "_NRC_Log2] > " + normalizedRC.ToString(CultureInfo.InvariantCulture);
            expression += ")";
            // Rows with a fold change of exactly 0 are left out even when they pass the down
            // threshold.
            return "(" + expression + ") AND [" + sample + "_FC] <> 0";
        }

        public override string GetGOFilterExpression(List<string> goList, FilterType type)
        {
            // Each group name becomes "[name] = 'O'", joined by the enum name of type, so the
            // result only parses if that name is an operator such as AND or OR. ["A","B"] with an
            // OR value gives "([A] = 'O' OR [B] = 'O')", and an empty list gives "()".
            string expression = string.Empty;
            for (int i = 0, cnt = goList.Count; i < cnt; ++i)
            {
                if (i == 0)
                {
                    expression += "[" + goList[i] + "] = 'O'";
                }
                else
                {
                    expression += " " + type.ToString() + " ";
                    expression += "[" + goList[i] + "] = 'O'";
                }
            }

            return "(" + expression + ")";
        }

        public override void Update(FoldType foldType = FoldType.Both)
        {
            List<string> ids = new List<string>();

            string pk = string.Empty;

            DataRow[] rows = null;

            try
            {
                //유의미하게 선택되어 있으면 그에 대한 정보를 획득
                string expression=string.Empty;

                // Only the first entry of selectSampleList is used, tested against the report's
                // current up, down, read-count and p-value settings.
                if(SelectedSampleCount>0)
                {
                    if (!string.IsNullOrEmpty(expression))
                        expression += " AND ";
                    expression += GetSignificantExpression(selectSampleList[0], base.UPFoldchange,base.DNFoldchange, base.NormalizedRC, base.pValue,foldType);
                }
                

                //유의미하게 체크된게 없고 그룹도 체크 된게 없으면 
                if (SelectedGeneGroupCount!=0 || SelectedSampleCount!=0)  // 하나라도 있어야함
                {
                    // With only gene groups selected the expression stays empty and Select returns
                    // every row, so the group intersection alone decides the result.
                    rows = table.Select(expression);
                    for (int i = 0; i < rows.Length; ++i)
                    {
                        pk = rows[i][base.PrimaryKey] as string;
                        ids.Add( pk);
                    }


                    if (SelectedGeneGroupCount != 0)
                    {
                        var geneIds = GetGeneListWithSelectGeneGroup(GeneGroupFilterType);
                        // A null group list makes ids null, and the ?. check below sends that case
                        // to FilterNoData; Intersect keeps the group list's order and drops
                        // duplicates.
                        ids = geneIds?.Intersect(ids).ToList();

                    }
                    if (ids?.Count > 0)
                    {
                        FilterWithKey(ids.ToArray(), true);
                    }
                    else
                    {
                        FilterNoData(true);
                    }
                }
                else
                {
                    // With neither a sample nor a group selected, every row is shown.
                    FilterAllData(true);
                }
               
            }
            catch (Exception e)
            {
                // Any failure, such as an expression naming a missing column, is shown in a
                // message box instead of being thrown.
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Rows are keyed by PrimaryKey, as in Update. UserInfo.FindIDS is set in both branches,
        /// and can be empty or null.
        /// </summary>
        public override void Filter(string expression)
        {
            // ids로 해서 동형관계인지 찾기, expression에서 가져옴
            List<string> ids = new List<string>();

            // Unlike Update, nothing here catches exceptions, so an expression Select cannot parse
            // is thrown to the caller.
            string pk = string.Empty;


            DataRow[] rows = null;

            rows = table.Select(expression);

            for (int i = 0; i < rows.Length; ++i)
            {
                pk = rows[i][base.PrimaryKey] as string;
                ids.Add(pk); 
            }

            if (SelectedGeneGroupCount != 0)
            {
                var geneIds = GetGeneListWithSelectGeneGroup(GeneGroupFilterType);
                // Same group intersection as Update, with GeneGroupFilterType deciding how the
                // selected groups are combined.
                ids = geneIds?.Intersect(ids).ToList();
            }
            if (ids?.Count > 0)
            {
                UserInfo.FindIDS = ids;
                FilterWithKey(ids.ToArray(), true);
            }
            else
            {
                UserInfo.FindIDS = ids;
                FilterNoData(true);
            }
        }
    }
}
