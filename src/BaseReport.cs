/*
 * Wraps one report worksheet and its workbook, taken from a ReportInfo, inside an Excel add-in. It
 * keeps the report's rows in a DataTable, the sample comparison names, and three parallel families
 * of named gene groups, and it reads and writes cells through Excel interop. GenerateReportData
 * must run first, because it deserializes the JSON stored with the report into table, compareList
 * and the group dictionaries, and most lookups depend on those. Selection methods track chosen
 * samples and gene groups, and the GetGeneList methods combine selected groups by AND or OR into
 * row ID lists. Thresholds are kept as sheet custom properties, and the save path unprotects the
 * sheet, clears filters, reprotects it and writes the in-memory state back before the workbook is
 * stored.
 */
using ExcelAddIn1;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using ExcelAddIn1.Code;
using System.Data.Common;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace ExcelAddIn1
{    
    /// <summary>
    /// Subclasses supply report-specific filtering, expression building, updating and group adding
    /// by overriding the virtual members, several of which throw NotSupportedException here.
    /// </summary>
    public abstract class BaseReport
    {
        /// <summary>
        /// Holds the worksheet, workbook, report type and stored JSON strings that the members
        /// below read from; the constructor sets it.
        /// </summary>
        public ReportInfo ri;
        public UserInfo UserInfo = new UserInfo();
        /// <summary>
        /// Comparison names in the form 'external / control', deserialized from Info.SampleList;
        /// GetExternalName and GetControlName split them on '/'.
        /// </summary>
        protected List<string> compareList;
        protected List<string> goList;
        protected List<string> cellType;
        protected List<string> hvg;
        /// <summary>
        /// Names of the first group family; each name is also a property key whose JSON value
        /// GenerateReportData loads into geneGroupDict.
        /// </summary>
        protected List<string> geneGroupList;
        /// <summary>
        /// Group names for the second and third families; this class only initializes them to empty
        /// lists, so they load groups only if a subclass fills them before GenerateReportData runs.
        /// </summary>
        protected List<string> geneGroupList_CT;
        protected List<string> geneGroupList_HVG;

        /// <summary>
        /// In-memory report data; null until GenerateReportData deserializes it, after which that
        /// method returns this same instance on every call.
        /// </summary>
        protected System.Data.DataTable table = null;
        /// <summary>
        /// Cache behind DataRange; stays null until the first access.
        /// </summary>
        private Range oDataRange = null;
        /// <summary>
        /// Public settings defaulting to both fold directions and AND; nothing in this class reads
        /// them.
        /// </summary>
        public FoldType FoldFilterType = FoldType.Both;
        public FilterType GeneGroupFilterType = FilterType.AND;

        /// <summary>
        /// Sample names chosen by the user; may hold duplicates because AddSelectSample does not
        /// check.
        /// </summary>
        protected List<string> selectSampleList = new List<string>();
        /// <summary>
        /// Selected group names, shared by all three AddSelectGeneGroup, DelSelectGeneGroup and
        /// RemoveAllSelectGeneGroup variants.
        /// </summary>
        protected List<string> selectGeneGroupList = new List<string>();
        protected List<string> selectGeneGroupList2 = new List<string>();

        protected bool isOpenSuccessed = false;

        /// <summary>
        /// Maps a group name to its data, one dictionary per family; the IsSelected flags on the
        /// values mirror membership in selectGeneGroupList.
        /// </summary>
        public Dictionary<string, GeneGroupInfo> geneGroupDict = new Dictionary<string, GeneGroupInfo>();
        public Dictionary<string, GeneGroupInfo2> geneGroupDict2 = new Dictionary<string, GeneGroupInfo2>();
        public Dictionary<string, GeneGroupInfo3> geneGroupDict3 = new Dictionary<string, GeneGroupInfo3>();

        public BaseReport(ReportInfo ri)
        {
            this.ri = ri;
        }

        public System.Data.DataTable GetDataTable()
        {
            return table;
        }

        public ReportInfo Info
        {
            get { return ri; }
        }

        /// <summary>
        /// Fold-change threshold kept as a text custom property named Fold on the sheet, so it
        /// persists with the workbook; float.Parse throws if the property is missing or not
        /// numeric, and the setter writes value.ToString() in the current culture.
        /// </summary>
        public float Foldchange
        {
            get
            {
                string retval = ExcelUtils.GetProperties(Sheet, "Fold") as string;
                return float.Parse(retval);
            }
            set
            {
                ExcelUtils.SetProperties(Sheet, "Fold", value.ToString());
            }
        }

        public virtual float UPFoldchange
        {
            get { return Foldchange; }
        }
        /// <summary>
        /// Lower threshold as the reciprocal: a Foldchange of 2 gives 0.5, and a Foldchange of 0
        /// gives positive infinity because float division does not throw.
        /// </summary>
        public virtual float DNFoldchange
        {
            get { return 1 / Foldchange; }
        }

        /// <summary>
        /// Same storage pattern as Foldchange, under the NormalizedRC property.
        /// </summary>
        public float NormalizedRC
        {
            get
            {
                string retval = ExcelUtils.GetProperties(Sheet, "NormalizedRC") as string;
                return float.Parse(retval);
            }
            set
            {
                ExcelUtils.SetProperties(Sheet, "NormalizedRC", value.ToString());
            }
        }
        /// <summary>
        /// Same storage pattern, under the p-value property.
        /// </summary>
        public float pValue
        {
            get
            {
                string retval = ExcelUtils.GetProperties(Sheet, "p-value") as string;
                return float.Parse(retval);
            }
            set
            {
                ExcelUtils.SetProperties(Sheet, "p-value", value.ToString());
            }
        }

        /// <summary>
        /// Selects the suffix GetHeaderName appends; Raw_Log2 and Average have no branch there and
        /// yield an empty string.
        /// </summary>
        public enum HEADERTYPE
        {
            Foldchange
            , NormalizedRC
            , NormalizedRC_Log2
            , Foldchange_Log2
            , pValue
            , Raw_Log2
            , Average
        };

        /// <summary>
        /// Freeze panes split at the top-left corner of the active cell, so the method unfreezes,
        /// selects D3 and refreezes, leaving rows 1 to 2 and columns A to C fixed. An error while
        /// selecting is shown in a message box with the exception text, and freezing still runs
        /// afterwards at whatever cell is active.
        /// </summary>
        public void FreezePane()
        {
            Globals.ExDEGAAddIn.Application.ActiveWindow.FreezePanes = false;
            try
            {
                Range range = null;
                switch (Info.ReportType)
                {
                    case ReportType.RNA: range = Sheet.Cells[3, 3] as Range; break;
                    case ReportType.Array_Affymetrix: range = Sheet.Cells[3, 3] as Range; break;
                    case ReportType.NGS_ChipSeq: range = Sheet.Cells[3, 3] as Range; break;
                    case ReportType.NGS_QuantSeq: range = Sheet.Cells[3, 3] as Range; break;
                    case ReportType.NGS_RNASeq: range = Sheet.Cells[3, 3] as Range; break;
                }
                range = Sheet.Cells[3, 4] as Range;
                range.Select();
            } catch (Exception e)
            {
                MessageBox.Show("오류가 발생 했습니다.\n프로그램 개선을 위해 에러 메세지를 스크린샷으로 보내주세요.\n" + e.ToString(), "ExDEGA");
            }

            Globals.ExDEGAAddIn.Application.ActiveWindow.FreezePanes = true;
        }

        public string Name
        {
            get
            {
                return ri.Workbook.Name;
            }
        }

        public Worksheet Sheet
        {
            get { return ri.Worksheet; }
        }

        /// <summary>
        /// Searches only the Gene Symbol column, from the header row down to row
        /// UsedRange.Rows.Count, for a cell whose whole value equals gene, and returns null when
        /// none matches. The intermediate ranges are released in finally, while the returned range
        /// is left for the caller to release.
        /// </summary>
        public Range FindGeneSymbolPos(string gene)
        {
            Range START = null;
            Range END = null;
            Range pos = null;
            try
            {
                // GetGeneSymbolPos returns null when no cell reads exactly 'Gene Symbol'; the
                // .Column access then throws a NullReferenceException, which passes out after
                // finally runs.
                int geneSymbolPos = GetGeneSymbolPos().Column;
                int dataStartRow = GetGeneSymbolPos().Row;
                START = (Range)Sheet.Cells[dataStartRow, geneSymbolPos];
                END = (Range)Sheet.Cells[this.Sheet.UsedRange.Rows.Count, geneSymbolPos];
                pos = Sheet.Range[START, END];
                return pos.Find(gene, Type.Missing, Type.Missing, XlLookAt.xlWhole, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
            }
            finally
            {
                if (START != null) Marshal.ReleaseComObject(START);
                if (END != null) Marshal.ReleaseComObject(END);
                if (pos != null) Marshal.ReleaseComObject(pos);
            }
        }

        private Range GetHeaderRange()
        {
            Range start = (Range)Sheet.Cells[GetGeneSymbolPos().Row, GetGeneSymbolPos().Column];
            Range end = (Range)Sheet.Cells[GetGeneSymbolPos().Row, this.Sheet.UsedRange.Columns.Count];
            return Sheet.Range[start, end];
        }

        /// <summary>
        /// Whole-cell search of the used range for the header text; the first match in search order
        /// wins, and null means no such header.
        /// </summary>
        public Range GetGeneSymbolPos()
        {
            return Sheet.UsedRange.Find("Gene Symbol", Type.Missing, Type.Missing, XlLookAt.xlWhole, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Same search, using the PrimaryKey property as the header text.
        /// </summary>
        protected Range GetPrimaryKeyPos()
        {
            return Sheet.UsedRange.Find(PrimaryKey, Type.Missing, Type.Missing, XlLookAt.xlWhole, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// 문자열 위치를 반환
        /// </summary>
        /// <param name="find">찾고자 하는 문자열</param>
        /// <returns></returns>
        protected Range FindPos(string find)
        {
            return Sheet.UsedRange.Find(find, Type.Missing, Type.Missing, XlLookAt.xlWhole, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Built on first access, from row 2, column 1 to the cell at the used range's row and
        /// column counts, then reused, so later growth of the used range is not picked up.
        /// </summary>
        protected Range DataRange
        {
            get
            {
                if (oDataRange == null)
                {
                    Range START = null;
                    Range END = null;
                    // DEG List 2행 1열을 시작으로 작업합니다.
                    START = (Range)Sheet.Cells[2, 1];
                    END = (Range)Sheet.Cells[Sheet.UsedRange.Rows.Count, Sheet.UsedRange.Columns.Count];
                    oDataRange = Sheet.Range[START, END];
                }
                return oDataRange;
            }
        }
        public virtual void Filter(string expression)
        {
            MessageBox.Show("현재 버전에서는 지원되지 않습니다.");
        }

        /// <summary>
        /// Clearing AutoFilterMode removes any existing filter, and AutoFilter on field 1 with no
        /// criteria turns filtering back on with every row visible. ScreenUpdating is off during
        /// the change and is then set to the argument, so passing false leaves it off for a
        /// following batch of work.
        /// </summary>
        public void FilterAllData(bool screenUpdating = true)
        {
            Globals.ExDEGAAddIn.Application.ScreenUpdating = false;
            Sheet.AutoFilterMode = false;
            DataRange.AutoFilter(1, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);
            Globals.ExDEGAAddIn.Application.ScreenUpdating = screenUpdating;
        }

        /// <summary>
        /// The criterion '=' on field 1 shows only rows whose first column is blank, which hides
        /// every data row that has a value there.
        /// </summary>
        public void FilterNoData(bool screenUpdating = true)
        {
            Globals.ExDEGAAddIn.Application.ScreenUpdating = false;
            Sheet.AutoFilterMode = false;
            DataRange.AutoFilter(1, "=", XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);
            Globals.ExDEGAAddIn.Application.ScreenUpdating = screenUpdating;
        }

        /// <summary>
        /// An empty value array returns before anything changes, including ScreenUpdating.
        /// Otherwise the filter on field 1 is reset with no criteria and then set with
        /// xlFilterValues, so only rows whose first-column value is in value stay visible.
        /// </summary>
        public void FilterWithKey(string key, string[] value, bool screenUpdating)
        {
            if (value.Length == 0) return;
            Globals.ExDEGAAddIn.Application.ScreenUpdating = false;

            DataRange.AutoFilter(1, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);
            DataRange.AutoFilter(1, value, XlAutoFilterOperator.xlFilterValues, Type.Missing, true);

            Globals.ExDEGAAddIn.Application.ScreenUpdating = screenUpdating;
        }

        public void FilterWithKey(string[] value, bool screenUpdating = true)
        {
            FieldInfo fieldInfo = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
            FilterWithKey(fieldInfo.ToString(), value, screenUpdating);
        }

        /// <summary>
        /// Header text of the column that identifies each row; GetPrimaryKeyPos, GetKeyData() and
        /// the Name-column branch of the GetIDListWithGeneSymbol methods use it, so it must be set
        /// before they run.
        /// </summary>
        public string PrimaryKey
        {
            get;
            set;
        }

        /// <summary>
        /// Null until GenerateReportData has deserialized the sample list.
        /// </summary>
        public List<string> Compares
        {
            get { return compareList; }
        }
        /// <summary>
        /// In this class goList, cellType and hvg are only ever set to empty lists by
        /// GenerateReportData, so these return null before it runs and an empty list after, unless
        /// a subclass fills them.
        /// </summary>
        public virtual List<string> QuickGos
        {
            get { return goList; }
        }
        public virtual List<string> CellType
        {
            get { return cellType; }
        }
        public virtual List<string> HVG
        {
            get { return hvg; }
        }

        public int SelectedSampleCount
        {
            get { return selectSampleList.Count; }
        }

        /// <summary>
        /// Replaces the whole selection with a single sample.
        /// </summary>
        public void SelectSample(string sampleName)
        {
            RemoveSelectAllSample();
            AddSelectSample(sampleName);
        }

        public void AddSelectSample(string sampleName)
        {
            selectSampleList.Add(sampleName);
        }
        /// <summary>
        /// List.Remove drops only the first occurrence, so a name added twice stays selected once.
        /// </summary>
        public void DelSelectSample(string sampleName)
        {
            selectSampleList.Remove(sampleName);
        }
        public void RemoveSelectAllSample()
        {
            selectSampleList.Clear();
        }

        public int SelectedGeneGroupCount
        {
            get { return selectGeneGroupList.Count; }
        }
        public int SelectedGeneGroupCount2
        {
            get { return selectGeneGroupList2.Count; }
        }

        /// <summary>
        /// Adds a group name at most once; the IsSelected flag is set only if the name is a key of
        /// geneGroupDict, otherwise the name is still recorded as selected.
        /// </summary>
        public void AddSelectGeneGroup(string goName)
        {
            if (!selectGeneGroupList.Contains(goName))
            {
                selectGeneGroupList.Add(goName);
                if (geneGroupDict.ContainsKey(goName))
                {
                    geneGroupDict[goName].IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Same as AddSelectGeneGroup, but flags the entry in geneGroupDict2; the duplicate check
        /// runs against selectGeneGroupList.
        /// </summary>
        public void AddSelectGeneGroup2(string goName)
        {
            if (!selectGeneGroupList.Contains(goName))
            {
                selectGeneGroupList.Add(goName);
                if (geneGroupDict2.ContainsKey(goName))
                {
                    geneGroupDict2[goName].IsSelected2 = true;
                }
            }
        }

        public void AddSelectGeneGroup3(string goName)
        {
            if (!selectGeneGroupList.Contains(goName))
            {
                selectGeneGroupList.Add(goName);
                if (geneGroupDict3.ContainsKey(goName))
                {
                    geneGroupDict3[goName].IsSelected3 = true;
                }
            }
        }
        /// <summary>
        /// Removing an absent name leaves the list unchanged; the flag is cleared only when the
        /// dictionary has the key.
        /// </summary>
        public void DelSelectGeneGroup(string goName)
        {
            selectGeneGroupList.Remove(goName);
            if (geneGroupDict.ContainsKey(goName))
            {
                geneGroupDict[goName].IsSelected = false;
            }
        }
        public void DelSelectGeneGroup2(string goName)
        {
            selectGeneGroupList.Remove(goName);
            if (geneGroupDict2.ContainsKey(goName))
            {
                geneGroupDict2[goName].IsSelected2 = false;
            }
        }
        public void DelSelectGeneGroup3(string goName)
        {
            selectGeneGroupList.Remove(goName);
            if (geneGroupDict3.ContainsKey(goName))
            {
                geneGroupDict3[goName].IsSelected3 = false;
            }
        }

        /// <summary>
        /// Empties the shared selection list but resets flags only in geneGroupDict; the
        /// IsSelected2 and IsSelected3 flags are left as they are.
        /// </summary>
        public void RemoveAllSelectGeneGroup()
        {
            selectGeneGroupList.Clear();

            foreach (var item in geneGroupDict)
            {
                item.Value.IsSelected = false;
            }
        }
        public void RemoveAllSelectGeneGroup2()
        {
            selectGeneGroupList.Clear();

            foreach (var item in geneGroupDict2)
            {
                item.Value.IsSelected2 = false;
            }
        }
        public void RemoveAllSelectGeneGroup3()
        {
            selectGeneGroupList.Clear();

            foreach (var item in geneGroupDict3)
            {
                item.Value.IsSelected3 = false;
            }
        }

        /// <summary>
        /// True once GenerateReportData has completed a full load.
        /// </summary>
        public bool IsOpenSuccessed
        {
            get { return isOpenSuccessed; }
        }

        /// <summary>
        /// Runs before Excel saves. It unprotects the sheet, shows all rows, and reprotects with
        /// UserInterfaceOnly so code can still edit the sheet while users are limited to formatting
        /// columns, sorting and filtering. It then writes the table, samples and groups into sheet
        /// properties so the saved file carries the current state.
        /// </summary>
        public void OnBeforeSave()
        {
            Sheet.Unprotect("SHEET_PROTECTION_PASSWORD");
            FilterAllData();
            Sheet.Protect("SHEET_PROTECTION_PASSWORD", Type.Missing, Type.Missing,
                Type.Missing, UserInterfaceOnly: true,
                AllowFormattingColumns: true,
                AllowSorting: true, AllowFiltering: true
            );
            ApplyChangedReportData();
        }

        /// <summary>
        /// If the concrete report implements IReportController, its Update runs to rebuild the
        /// view; the sheet is then left unprotected for the rest of the session.
        /// </summary>
        public void OnAfterSave()
        {
            IReportController ic = this as IReportController;
            if (ic != null)
                ic.Update();
            Sheet.Unprotect("SHEET_PROTECTION_PASSWORD");
        }

        /// <summary>
        /// Save started by the add-in, with the same protect, save, update and unprotect order as
        /// the event pair. Filters are cleared while ScreenUpdating stays off, and a confirmation
        /// message box follows.
        /// </summary>
        public void Save()
        {
            FilterAllData(false);
            ri.Worksheet.Protect("SHEET_PROTECTION_PASSWORD", Type.Missing, Type.Missing,
                Type.Missing, UserInterfaceOnly: true,
                AllowFormattingColumns: true,
                AllowSorting: true, AllowFiltering: true
            );
            ri.Workbook.Save();

            IReportController ic = this as IReportController;
            if (ic != null)
                ic.Update();
            ri.Worksheet.Unprotect("SHEET_PROTECTION_PASSWORD");
            MessageBox.Show("레포트가 저장 되었습니다.", "Northwind Bio");
        }

        /// <summary>
        /// Loads the report once; later calls return the cached table without reading anything
        /// again. SampleList, GeneGroupList and JSONDataTable from Info are deserialized, then each
        /// group name's JSON is read back with Info.GetProperties and added to its family
        /// dictionary. Empty property values are skipped. A bad JSON value or a duplicate name
        /// makes the deserializer or Dictionary.Add throw; the error is shown in a message box and
        /// only that group is skipped. isOpenSuccessed is set only after all three loops.
        /// </summary>
        public virtual System.Data.DataTable GenerateReportData()
        {
            if(table != null)
            {
                return table;
            }
            compareList = JsonConvert.DeserializeObject<List<string>>(Info.SampleList);
            geneGroupList = JsonConvert.DeserializeObject<List<string>>(Info.GeneGroupList);
            table = JsonConvert.DeserializeObject<System.Data.DataTable>(Info.JSONDataTable);

            if(goList == null)
                goList = new List<string>();

            // A null deserialization result becomes an empty list, so the loop below runs zero
            // times instead of throwing.
            if (geneGroupList == null)
                geneGroupList = new List<string>();

            foreach (var item in geneGroupList)
            {
                string data = Info.GetProperties(item);
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        GeneGroupInfo geneGroupInfo = JsonConvert.DeserializeObject<GeneGroupInfo>(data);
                        geneGroupDict.Add(item, geneGroupInfo);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
            ////// Cell Type ////////
            if(cellType == null)
            {
                cellType = new List<string>();
            }
            // Nothing in this class adds names to geneGroupList_CT, so geneGroupDict2 stays empty
            // here unless a subclass filled the list first.
            if(geneGroupList_CT == null)
            {
                geneGroupList_CT = new List<string>();
            }

            foreach (var item in geneGroupList_CT)
            {
                string data = Info.GetProperties(item);
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        GeneGroupInfo2 geneGroupInfo = JsonConvert.DeserializeObject<GeneGroupInfo2>(data);
                        geneGroupDict2.Add(item, geneGroupInfo);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
            /////// HVG ////
            if (hvg == null)
            {
                hvg = new List<string>();
            }
            if (geneGroupList_HVG == null)
            {
                geneGroupList_HVG = new List<string>();
            }

            // Same rule for the third family: without names supplied by a subclass, geneGroupDict3
            // stays empty.
            foreach (var item in geneGroupList_HVG)
            {
                string data = Info.GetProperties(item);
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        GeneGroupInfo3 geneGroupInfo = JsonConvert.DeserializeObject<GeneGroupInfo3>(data);
                        geneGroupDict3.Add(item, geneGroupInfo);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                }
            }
            isOpenSuccessed = true;
            return table;
        }

        /// <summary>
        /// Writes the in-memory state back as sheet properties: the comparison list, the whole
        /// table as JSON, and one property per group keyed by its name. GeneGroupList is written
        /// from the keys of geneGroupDict, so GenerateReportData can find those groups again on the
        /// next load.
        /// </summary>
        public virtual void ApplyChangedReportData()
        {
            ExcelUtils.SetProperties(Sheet, "SampleList", JsonConvert.SerializeObject(compareList));
            ExcelUtils.SetProperties(Sheet, "DataTable", JsonConvert.SerializeObject(table));
            foreach (var item in geneGroupDict)
            {
                ri.SetProperties(item.Key, JsonConvert.SerializeObject(item.Value));
            }
            // Dictionary.KeyCollection serializes as a JSON array of names, the same shape
            // GenerateReportData reads back into geneGroupList.
            ExcelUtils.SetProperties(Sheet, "GeneGroupList", JsonConvert.SerializeObject(geneGroupDict.Keys));

            foreach (var item in geneGroupDict2)
            {
                ri.SetProperties(item.Key, JsonConvert.SerializeObject(item.Value));
            }
        }

        /// <summary>
        /// In this class, group editing either throws NotSupportedException or returns false;
        /// report types that support it override these members.
        /// </summary>
        public virtual bool AddGeneGroupWithQuickGo(string name, string file)
        {
            throw new NotSupportedException();
        }

        public virtual void DelGeneGroupWithQuickGo(string name)
        {
            throw new NotSupportedException();
        }

        public bool IsGeneGroup(string addGroupName)
        {
            return geneGroupDict.ContainsKey(addGroupName);
        }
        public bool IsGeneGroup2(string addGroupName)
        {
            return geneGroupDict2.ContainsKey(addGroupName);
        }
        public bool IsGeneGroup3(string addGroupName)
        {
            return geneGroupDict3.ContainsKey(addGroupName);
        }
        /// <summary>
        /// Returns false to signal that the group was not added; overrides decide how data is
        /// stored.
        /// </summary>
        public virtual bool AddGeneGroup(string groupName, GeneGroupInfo data)
        {
            return false;
        }

        public virtual bool AddGeneGroup2(string groupName, GeneGroupInfo2 data)
        {
            return false;
        }
        public virtual bool AddGeneGroup3(string groupName, GeneGroupInfo3 data)
        {
            return false;
        }

        /// <summary>
        /// Removes the group data only; a selected name stays in selectGeneGroupList until it is
        /// deselected.
        /// </summary>
        public void DelGeneGroup(string groupName)
        {
            if (geneGroupDict.ContainsKey(groupName))
            {
                geneGroupDict.Remove(groupName);
            }
        }
        public void DelGeneGroup2(string groupName)
        {
            if (geneGroupDict2.ContainsKey(groupName))
            {
                geneGroupDict2.Remove(groupName);
            }
        }
        public void DelGeneGroup3(string groupName)
        {
            if (geneGroupDict3.ContainsKey(groupName))
            {
                geneGroupDict3.Remove(groupName);
            }
        }

        /// <summary>
        /// Returns null for an unknown name, unlike GetGeneListWithGeneGroup, which throws
        /// KeyNotFoundException.
        /// </summary>
        public GeneGroupInfo GetGeneGroup(string groupName)
        {
            if (geneGroupDict.ContainsKey(groupName))
            {
                return geneGroupDict[groupName];
            }
            return null;
        }

        public GeneGroupInfo2 GetGeneGroup2(string groupName)
        {
            if (geneGroupDict2.ContainsKey(groupName))
            {
                return geneGroupDict2[groupName];
            }
            return null;
        }
        public GeneGroupInfo3 GetGeneGroup3(string groupName)
        {
            if (geneGroupDict3.ContainsKey(groupName))
            {
                return geneGroupDict3[groupName];
            }
            return null;
        }

        /// <summary>
        /// Text before the first '/', trimmed; for example 'KO / WT' gives 'KO'. A name without '/'
        /// is returned whole.
        /// </summary>
        public string GetExternalName(string sampleName)
        {
            string[] names = sampleName.Split('/');
            return names[0].
                TrimEnd().
                TrimStart();
        }

        /// <summary>
        /// Text between the first and second '/', trimmed; for example 'KO / WT' gives 'WT'. A name
        /// without '/' throws IndexOutOfRangeException.
        /// </summary>
        public string GetControlName(string sampleName)
        {
            string[] names = sampleName.Split('/');
            return names[1].
                TrimEnd().
                TrimStart();
        }
        /// <summary>
        /// 엑셀 파일의 컬럼명을 이용해 데이터 목록을 반환합니다.
        /// </summary>
        /// <param name="key">엑셀 파일의 컬럼명</param>
        /// <param name="filter">행 숨기기에 대한 적용여부를 설정합니다.</param>
        /// <returns>string 타입의 List를 반환합니다.</returns>
        public List<string> GetKeyData(string key, bool filter = true)
        {
            // Finds the header cell matching key, then reads its column from the row below down to
            // row UsedRange.Rows.Count. With filter true, only rows visible under the current
            // AutoFilter are read through SpecialCells, which raises a COM error when no cell is
            // visible. That error, like a missing header, is caught, and the empty list is
            // returned.
            Range keyCell = null;
            Range start = null;
            Range end = null;
            List<string> dataList = new List<string>();
            try
            {
                keyCell = FindPos(key);
                start = (Range)Sheet.Cells[keyCell.Row + 1, keyCell.Column];
                end = (Range)Sheet.Cells[Sheet.UsedRange.Rows.Count, keyCell.Column];

                if (filter)
                {
                    Array useRows
                        = Sheet.Range[start, end].Cells.SpecialCells(XlCellType.xlCellTypeVisible, System.Type.Missing).Value2;
                    string[] strUsedRows
                       = ExcelUtils.ConvertToStringArray(useRows);

                    dataList = new List<string>(strUsedRows);
                }
                else
                {
                    Array rows = Sheet.Range[start, end].Cells.Value2;
                    string[] strRows
                     = ExcelUtils.ConvertToStringArray(rows);

                    dataList = new List<string>(strRows);
                }
            }
            catch (System.Exception)
            {
                Console.WriteLine("필터링된 데이터가 없습니다.");
            }
            finally
            {
                if (keyCell != null)
                {
                    Marshal.ReleaseComObject(keyCell);
                }
                if (start != null)
                {
                    Marshal.ReleaseComObject(start);
                }
                if (end != null)
                {
                    Marshal.ReleaseComObject(end);
                }
            }
            return dataList;
        }

        /// <summary>
        /// Same as GetKeyData(key, filter), with PrimaryKey as the header.
        /// </summary>
        public List<string> GetKeyData(bool filter = true)
        {
            return GetKeyData(this.PrimaryKey, filter);
        }

        /// <summary>
        /// Finds the key header, searches from it for sample, then reads the column of the match
        /// from the next row down to row UsedRange.Rows.Count. For float, unparsable text and NaN
        /// become 0; for example, cells '1.5', '' and 'x' give 1.5, 0 and 0. For string the text
        /// passes through, and any other T matches no branch and yields an empty list.
        /// </summary>
        public List<T> GetKeyData<T>(string key, string sample)
        {
            Range KEY = null;
            Range START = null;
            Range END = null;

            try
            {
                KEY = FindPos(key);
               
                START = (Range)Sheet.Cells[KEY.Row + 1, KEY.Column]; //데이터 시작 셀
                END = (Range)Sheet.Cells[KEY.Row + 1, Sheet.UsedRange.Columns.Count]; //데이터 끝 셀

                KEY = KEY.Find(sample, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);

                START = (Range)Sheet.Cells[KEY.Row + 1, KEY.Column];
                END = (Range)Sheet.Cells[Sheet.UsedRange.Rows.Count, KEY.Column];

                List<T> retval = new List<T>();
                Type t = typeof(T);

                Array rows = Sheet.Range[START, END].Cells.Value2;
                string[] strRows = ExcelUtils.ConvertToStringArray(rows);

                foreach (string item in strRows)
                {
                    if (t == typeof(float))
                    {
                        float temp = 0;
                        if (float.TryParse(item, out temp))
                        {
                            temp = float.IsNaN(temp) ? 0 : temp;
                        }
                        retval.Add((T)(object)temp);
                    }
                    else if (t == typeof(string))
                    {
                        retval.Add((T)(object)item);
                    }
                }

                return retval;
            }
            finally
            {
                if (KEY != null)
                {
                    Marshal.ReleaseComObject(KEY);
                }
                if (START != null)
                {
                    Marshal.ReleaseComObject(START);
                }
                if (END != null)
                {
                    Marshal.ReleaseComObject(END);
                }
            }
        }

        /// <summary>
        /// Reads the cell at the row of gene in the Gene Symbol column and the column of the first
        /// header equal to sample; an empty cell, unparsable text or NaN gives 0. A sample or gene
        /// that is not found makes FindPos or FindGeneSymbolPos return null, and the property
        /// access throws.
        /// </summary>
        public float GetFoldchangeData(string sample, string gene)
        {
            int foldPos = FindPos(sample).Column;
            int dataPos = FindGeneSymbolPos(gene).Row;
            Range item = (Range)Sheet.Cells[dataPos, foldPos];
            float retval = 0;
            if (item.Value2 != null)
            {
                float temp = 0;
                if (float.TryParse(item.Value2.ToString(), out temp))
                {
                    temp = float.IsNaN(temp) ? 0 : temp;
                }
                retval = temp;
            }
            return retval;
        }
        /// <summary>
        /// SingleCell 에서 Single에 대한 NormalizedRC를 반환함
        /// </summary>
        /// <param name="single">Control/External</param>
        /// <param name="gene">Gene Symbol</param>
        /// <returns></returns>
        public float GetNormalizedRCSingleData(string single, string gene)
        {
            Range item = null;
            Range geneSymbolPos = null;
            try
            {
                // The row comes from the gene search and the column from the header matching
                // single; the gene range and the target cell are released in finally, even when
                // the lookup throws.
                geneSymbolPos = FindGeneSymbolPos(gene);
                int dataPos = geneSymbolPos.Row;
                int samplePos = FindPos(single).Column;
                item = (Range)Sheet.Cells[dataPos, samplePos];
                float retval = 0;
                if (item.Value2 != null)
                {
                    float temp = 0;
                    // Unparsable text leaves temp at 0, and a NaN result is turned into 0, so
                    // every failure reads as zero.
                    if (float.TryParse(item.Value2.ToString(), out temp))
                    {
                        temp = float.IsNaN(temp) ? 0 : temp;
                    }
                    retval = temp;
                }
                return retval;
            }
            finally
            {
                if (item != null)
                {
                    Marshal.ReleaseComObject(item);
                }
                if (geneSymbolPos != null)
                {
                    Marshal.ReleaseComObject(geneSymbolPos);
                }
            }
        }


        /// <summary>
        /// Collects each distinct control and external name from Compares, control first for each
        /// pair, and returns 'name|value' pairs joined by commas. For example, Compares ['KO / WT',
        /// 'OE / WT'] gives the names WT, KO and OE and a string such as 'WT|1.2,KO|3.4,OE|0.5'.
        /// With no comparisons retval stays empty, and removing its last character throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetNormalizedRCWithGene(string geneSymbol)
        {
            string retval = string.Empty;

            List<string> sampleList = new List<string>();
            string controlName;
            string externalName;

            foreach (string sample in Compares)
            {
                controlName = GetControlName(sample);
                externalName = GetExternalName(sample);

                if (!sampleList.Contains(controlName))
                    sampleList.Add(controlName);
                if (!sampleList.Contains(externalName))
                    sampleList.Add(externalName);
            }

            foreach (var item in sampleList)
            {
                retval += item + "|" + GetNormalizedRCSingleData(item, geneSymbol).ToString() + ",";
            }
            return retval.Remove(retval.Length - 1, 1);
        }

        /// <summary>
        /// One fold-change value per comparison, in Compares order and separated by commas, for
        /// example '2.1,0.4'. The trailing comma is trimmed, and an empty Compares throws for the
        /// same reason as in GetNormalizedRCWithGene.
        /// </summary>
        public string GetFoldchangeWithGene(string geneSymbol)
        {
            string retval = string.Empty;

            foreach (string sample in Compares)
            {
                retval += GetFoldchangeData(sample, geneSymbol).ToString() + ",";
            }
            return retval.Remove(retval.Length - 1, 1);
        }

        /// <summary>
        /// Expression builders and Update depend on the report type; this class throws
        /// NotSupportedException, so a report without an override fails at the call.
        /// </summary>
        public virtual string GetSignificantExpression(string sample, float upfold, float dnfold, float normalizedRC, float pValue, FoldType foldType)
        {
            throw new NotSupportedException();
        }
        public virtual string GetGOFilterExpression(List<string> goList, FilterType type)
        {
            throw new NotSupportedException();
        }
        public virtual string GetGOFilterExpression_CT(List<string> cellType, FilterType type)
        {
            throw new NotSupportedException();
        }
        public virtual string GetCellTypeFilterExpression(List<string> cellType, FilterType type)
        {
            throw new NotSupportedException();
        }
        public virtual string GetHVGFilterExpression(List<string> cellType, FilterType type)
        {
            throw new NotSupportedException();
        }
        public virtual void Update(FoldType foldType = FoldType.Both)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indexer access throws KeyNotFoundException for an unknown group name.
        /// </summary>
        public List<string> GetGeneListWithGeneGroup(string groupName)
        {
            return geneGroupDict[groupName].GroupIDs;
        }
        public List<string> GetGeneListWithGeneGroup2(string groupName)
        {
            return geneGroupDict2[groupName].GroupIDs2;
        }
        public List<string> GetGeneListWithGeneGroup3(string groupName)
        {
            return geneGroupDict3[groupName].GroupIDs3;
        }

        /// <summary>
        /// Combines the ID lists of the named groups: AND keeps IDs found in every group, OR keeps
        /// IDs found in any. With two or more names the result has no duplicates, because Intersect
        /// and Union are set operations; for example, {1,2,3} and {2,3,4} give {2,3} with AND and
        /// {1,2,3,4} with OR. If any name is missing from geneGroupDict, the whole computation
        /// restarts on geneGroupDict2 and then on geneGroupDict3, and a miss there propagates. An
        /// empty list returns null.
        /// </summary>
        public List<string> GetGeneListWithSelectGeneGroup(List<string> geneList, FilterType type)
        {
            if (geneList.Count != 0)
            {
                string name = geneList[0];
                try
                {
                    List<string> retlist = new List<string>(geneGroupDict[name].GroupIDs);
                    for (int i = 1; i < geneList.Count; i++)
                    {
                        name = geneList[i];
                        if (type == FilterType.AND)
                        {
                            retlist = retlist.Intersect(geneGroupDict[name].GroupIDs).ToList();
                        }
                        else
                        {
                            retlist = retlist.Union(geneGroupDict[name].GroupIDs).ToList();
                        }
                    }
                    return retlist;
                }
                catch
                {
                    try
                    {
                        List<string> retlist = new List<string>(geneGroupDict2[geneList[0]].GroupIDs2);
                        for (int i = 1; i < geneList.Count; i++)
                        {
                            name = geneList[i];
                            if (type == FilterType.AND)
                            {
                                retlist = retlist.Intersect(geneGroupDict2[name].GroupIDs2).ToList();
                            }
                            else
                            {
                                retlist = retlist.Union(geneGroupDict2[name].GroupIDs2).ToList();
                            }
                        }
                        return retlist;
                    }
                    catch
                    {
                        List<string> retlist = new List<string>(geneGroupDict3[geneList[0]].GroupIDs3);
                        for (int i = 1; i < geneList.Count; i++)
                        {
                            name = geneList[i];
                            if (type == FilterType.AND)
                            {
                                retlist = retlist.Intersect(geneGroupDict3[name].GroupIDs3).ToList();
                            }
                            else
                            {
                                retlist = retlist.Union(geneGroupDict3[name].GroupIDs3).ToList();
                            }
                        }
                        return retlist;
                    }
                }

            }
            return null;
        }
        /// <summary>
        /// Same AND or OR combination, restricted to geneGroupDict2 with no fallback; an unknown
        /// name throws KeyNotFoundException.
        /// </summary>
        public List<string> GetGeneListWithSelectGeneGroup2(List<string> geneList, FilterType type)
        {
            if (geneList.Count != 0)
            {
                string name = geneList[0];
                List<string> retlist = new List<string>(geneGroupDict2[name].GroupIDs2);
                for (int i = 1; i < geneList.Count; i++)
                {
                    name = geneList[i];
                    if (type == FilterType.AND)
                    {
                        retlist = retlist.Intersect(geneGroupDict2[name].GroupIDs2).ToList();
                    }
                    else
                    {
                        retlist = retlist.Union(geneGroupDict2[name].GroupIDs2).ToList();
                    }
                }
                return retlist;
            }
            return null;
        }

        /// <summary>
        /// Combines the groups in the current selection.
        /// </summary>
        public List<string> GetGeneListWithSelectGeneGroup(FilterType type)
        {
                return GetGeneListWithSelectGeneGroup(selectGeneGroupList, type);
        }


        /// <summary>
        /// Matches symbols without regard to case by upper-casing both sides, and drops duplicate
        /// inputs. With a Gene Symbol column, each matching row's ID is DataRow's non-public
        /// ObjectID field, read by reflection. Otherwise, with a Name column, the ID is the row's
        /// PrimaryKey cell. A table with neither column yields an empty list, and null or empty
        /// input yields null.
        /// </summary>
        public List<string> GetIDListWithGeneSymbol(List<string> geneSymbol)
        {
            if (geneSymbol != null && geneSymbol.Count != 0)
            {

                geneSymbol = geneSymbol.ConvertAll(x => x.ToUpper());
                geneSymbol = geneSymbol.Distinct().ToList();
               
                List<string> retList = new List<string>();

                if (table.Columns.Contains("Gene Symbol"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Gene Symbol").ToUpper()));

                    foreach (var row in selectedRows)
                    {
                        FieldInfo fi = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                        var idValue = (int)(fi.GetValue(row));
                        retList.Add(idValue.ToString());
                    }
                    Debug.WriteLine("end");
                }else if (table.Columns.Contains("Name"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Name").ToUpper()));
                    foreach (var row in selectedRows)
                    {
                        retList.Add(row.Field<string>(this.PrimaryKey));
                    }
                }
                return retList;
            }
            else return null;


        }
        /// <summary>
        /// Same lookup and rules as GetIDListWithGeneSymbol.
        /// </summary>
        public List<string> GetIDListWithGeneSymbol2(List<string> geneSymbol)
        {
            if (geneSymbol != null && geneSymbol.Count != 0)
            {

                geneSymbol = geneSymbol.ConvertAll(x => x.ToUpper());
                geneSymbol = geneSymbol.Distinct().ToList();

                List<string> retList = new List<string>();

                if (table.Columns.Contains("Gene Symbol"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Gene Symbol").ToUpper()));

                    foreach (var row in selectedRows)
                    {
                        FieldInfo fi = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                        var idValue = (int)(fi.GetValue(row));
                        retList.Add(idValue.ToString());
                    }
                    Debug.WriteLine("end");
                }
                else if (table.Columns.Contains("Name"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Name").ToUpper()));
                    foreach (var row in selectedRows)
                    {
                        retList.Add(row.Field<string>(this.PrimaryKey));
                    }
                }
                return retList;
            }
            else return null;
        }
        /// <summary>
        /// Same lookup and rules as GetIDListWithGeneSymbol.
        /// </summary>
        public List<string> GetIDListWithGeneSymbol3(List<string> geneSymbol)
        {
            if (geneSymbol != null && geneSymbol.Count != 0)
            {

                geneSymbol = geneSymbol.ConvertAll(x => x.ToUpper());
                geneSymbol = geneSymbol.Distinct().ToList();

                List<string> retList = new List<string>();

                if (table.Columns.Contains("Gene Symbol"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Gene Symbol").ToUpper()));

                    foreach (var row in selectedRows)
                    {
                        FieldInfo fi = typeof(DataRow).GetField("ObjectID", BindingFlags.NonPublic | BindingFlags.Instance);
                        var idValue = (int)(fi.GetValue(row));
                        retList.Add(idValue.ToString());
                    }
                    Debug.WriteLine("end");
                }
                else if (table.Columns.Contains("Name"))
                {
                    var selectedRows = table.AsEnumerable().Where(myRow => geneSymbol.Contains(myRow.Field<string>("Name").ToUpper()));
                    foreach (var row in selectedRows)
                    {
                        retList.Add(row.Field<string>(this.PrimaryKey));
                    }
                }
                return retList;
            }
            else return null;
        }

        /// <summary>
        /// Treats each ID as a 1-based row number, so '5' reads table.Rows[4]. Non-numeric IDs make
        /// Convert.ToInt32 throw FormatException, and numbers outside 1 to Rows.Count throw
        /// IndexOutOfRangeException. Symbols are returned in input order with duplicates removed;
        /// null or empty input gives null.
        /// </summary>
        public List<string> GetGeneSymbolListWithID(List<string> Ids)
        {
            if (Ids != null && Ids.Count != 0)
            {
                Ids = Ids.ConvertAll(x => x.ToUpper());

                List<string> retList = new List<string>();
                List<int> rowIndexes = new List<int>();
                foreach (var item in Ids)
                {
                    rowIndexes.Add(Convert.ToInt32(item) - 1);
                }
                foreach (var item in rowIndexes)
                {
                    DataRow row = table.Rows[item];
                    retList.Add(row["Gene Symbol"].ToString());
                }
                retList = retList.Distinct().ToList();

                return retList;
            }
            else return null;
        }
        /// <summary>
        /// Same 1-based row lookup and rules as GetGeneSymbolListWithID.
        /// </summary>
        public List<string> GetGeneSymbolListWithID2(List<string> Ids)
        {
            if (Ids != null && Ids.Count != 0)
            {
                Ids = Ids.ConvertAll(x => x.ToUpper());

                List<string> retList = new List<string>();
                List<int> rowIndexes = new List<int>();
                foreach (var item in Ids)
                {
                    rowIndexes.Add(Convert.ToInt32(item) - 1);
                }
                foreach (var item in rowIndexes)
                {
                    DataRow row = table.Rows[item];
                    retList.Add(row["Gene Symbol"].ToString());
                }
                retList = retList.Distinct().ToList();

                return retList;
            }
            else return null;
        }

        /// <summary>
        /// Single-ID form of the same 1-based row lookup, without removing duplicates; '1' reads
        /// the first row.
        /// </summary>
        public string GetGeneSymbolWithID(string id)
        {
            id = id.ToUpper();

            int rowIndex = Convert.ToInt32(id) - 1;

            DataRow row = table.Rows[rowIndex];
            string symbol = row["Gene Symbol"].ToString();

            return symbol;
        }
        /// <summary>
        /// Same lookup as GetGeneSymbolWithID.
        /// </summary>
        public string GetGeneSymbolWithID2(string id)
        {
            id = id.ToUpper();

            int rowIndex = Convert.ToInt32(id) - 1;

            DataRow row = table.Rows[rowIndex];
            string symbol = row["Gene Symbol"].ToString();

            return symbol;
        }

        /// <summary>
        /// Every branch, including the fallback, returns the same header text, so the result does
        /// not depend on the report type.
        /// </summary>
        public string GetGeneSymbol()
        {
            if (Info.ReportType == ReportType.RNA
                || Info.ReportType == ReportType.NGS_RNASeq
                || Info.ReportType == ReportType.NGS_QuantSeq
                || Info.ReportType == ReportType.NGS_ChipSeq
                || Info.ReportType == ReportType.NGS_miRNASeq)
            {
                return "Gene Symbol";
            }
            else if (Info.ReportType == ReportType.Array_Agilent)
            {
                return "Gene Symbol";
            }
            else if (Info.ReportType == ReportType.Array_Affymetrix)
            {
                return "Gene Symbol";
            }
            else if (Info.ReportType == ReportType.Array_Antibody)
            {
                return "Gene Symbol";
            }
            return "Gene Symbol";
        }

        /// <summary>
        /// Builds a column header from a sample name and a suffix; for example, 'KO' with
        /// Foldchange gives 'KO_FC'. NormalizedRC gives 'KO_Avg_NRC' for single-cell analysis and
        /// 'KO_NRC' otherwise. Types without a branch return an empty string, which matches no
        /// header.
        /// </summary>
        public virtual string GetHeaderName(string name, HEADERTYPE type)
        {
            if (type == HEADERTYPE.Foldchange)
            {
                return name + "_FC";
            }
            else if (type == HEADERTYPE.Foldchange_Log2)
            {
                return name + "_FC_Log2";
            }
            else if (type == HEADERTYPE.NormalizedRC)
            {
                if (Info.AnalysisType == AnalysisType.SingleCell)
                {
                    return name + "_Avg_NRC";
                }
                else
                    return name + "_NRC";
            }
            else if (type == HEADERTYPE.NormalizedRC_Log2)
            {
                if (Info.AnalysisType == AnalysisType.SingleCell)
                {
                    return name + "_Avg_NRC_Log2";
                }else
                return name + "_NRC_Log2";
            }
            else if (type == HEADERTYPE.pValue)
            {
                return name + "_PV";
            }
            return "";
        }
    }
}
