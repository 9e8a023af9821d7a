/*
 * Turns a report sheet into serialized sheet properties and removes its helper sheets. Make first
 * accepts the sheet only if it carries one of two header layouts. It then loads the optional
 * QuickGo, CellType and HVG sheets and calls GenerateReportData, which builds one DataTable row
 * per gene. Each row holds fold change, log2 fold change, p-value, the log2 average normalized
 * read counts and the per-gene flag values. The fields Make assigns (headers, quickGo, cellType,
 * hvg) are read by GenerateReportData, so they must be set before it runs. Make then stores the
 * sample list, GO list and table as JSON properties and deletes the helper sheets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using Accord.Statistics;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn1
{
    public class RNARepeatReportUpdater : ReportUpdater
    {
        /// <summary>
        /// Keeps the report and its sheet so Make can test the headers and read the workbook's
        /// helper sheets.
        /// </summary>
        public RNARepeatReportUpdater(BaseReport report)
        {
            this.report = report;
            this.oReportSheet = report.Sheet;
        }

        public static string Title = "RNA Repeat Report";

        /// <summary>
        /// Returns false when the sheet matches neither header layout. Returns true once the
        /// properties are written and the helper sheets are deleted. A gene row that cannot be
        /// stored throws before any property is written.
        /// </summary>
        public bool Make()
        {
            // Header order matters: GenerateReportData reads index 0 as the gene key, 1 as fold
            // change, 2 as p-value and 3 as the average normalized read count.
            string[] headers = new string[] {
                "Gene Symbol",
                "Fold change",
                "p-value",
                "Average of Normalized RC(log2)"
           };

            // Same columns as the first set, except for the space before "(log2)" in the last
            // header.
            string[] headers2 = new string[] {
               "Gene Symbol",
               "Fold change",
               "p-value",
               "Average of Normalized RC (log2)"
            };

            // The first matching layout wins, and the headers field is only set on a match, so
            // GenerateReportData never runs for an unrecognized sheet.
            if (IsReportCheck(oReportSheet, headers))
            {
                this.headers = headers;
            } else if (IsReportCheck(oReportSheet, headers2))
            {
                this.headers = headers2;
            }else
            {
                return false;
            }

            // Each helper sheet is optional; its DataSheet field is only assigned when the sheet
            // exists, and the matching flag columns are built only when that field is non-null.
            oGOSheet = ExcelUtils.GetWorkSheetByID(report.Info.Workbook, "QuickGo");
            if (oGOSheet != null)
            {
                oGOSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                quickGo = new DataSheet(oGOSheet);
            }

            oCellTypeSheet = ExcelUtils.GetWorkSheetByID(report.Info.Workbook, "CellType");
            if (oCellTypeSheet != null)
            {
                oCellTypeSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                cellType = new DataSheet(oCellTypeSheet);
            }

            oHVGSheet = ExcelUtils.GetWorkSheetByID(report.Info.Workbook, "HVG");
            if (oHVGSheet != null)
            {
                oHVGSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                hvg = new DataSheet(oHVGSheet);
            }

            List<string> sampleList = GetSampleNames(oReportSheet, 1);
            List<string> goList = new List<string>();
            // When the QuickGo sheet is absent, the GO list stays empty and is stored as an empty
            // JSON array.
            if (quickGo != null)
            {
                goList = new List<string>(quickGo.QuickGos);
            }
            List<string> cellTypeList = new List<string>();
            if (cellType != null)
            {
                cellTypeList = new List<string>(cellType.CellType);
            }
            List<string> hvgList = new List<string>();
            if (hvg != null)
            {
                hvgList = new List<string>(hvg.HVG);
            }

            // The table is fully built before the first SetProperties call.
            DataTable currentData = GenerateReportData(sampleList);

            ExcelUtils.SetProperties(oReportSheet, "Company", "lordalor");
            ExcelUtils.SetProperties(oReportSheet, "Version", LastUpdateVersion);
            ExcelUtils.SetProperties(oReportSheet, "SheetID", "Report");
            ExcelUtils.SetProperties(oReportSheet, "ReportType", "RNA");
            ExcelUtils.SetProperties(oReportSheet, "AnalysisType", "Repeat");
            // Lists and the table are stored as JSON strings, because the property values set here
            // are all strings.
            ExcelUtils.SetProperties(oReportSheet, "SampleList", Newtonsoft.Json.JsonConvert.SerializeObject(sampleList));
            ExcelUtils.SetProperties(oReportSheet, "GoList", Newtonsoft.Json.JsonConvert.SerializeObject(goList));
            ExcelUtils.SetProperties(oReportSheet, "DataTable", Newtonsoft.Json.JsonConvert.SerializeObject(currentData));
            ExcelUtils.SetProperties(oReportSheet, "Foldchange", "1");
            ExcelUtils.SetProperties(oReportSheet, "NormalizedRC", "1");
            ExcelUtils.SetProperties(oReportSheet, "p-value", "1");

            ExcelUtils.DelProperties(oReportSheet, "Samples");

            // Helper sheets are deleted only after their contents have been copied into the
            // DataTable property.
            if (oGOSheet != null) oGOSheet.Delete();
            if (oCellTypeSheet != null) oCellTypeSheet.Delete();
            if (oHVGSheet != null) oHVGSheet.Delete();

            return true;
        }

        private DataTable GenerateReportData(List<string> sampleList)
        {
            // Columns are laid out in a fixed order: the gene symbol, then an _FC/_FC_Log2 pair
            // per sample, then all _PV columns, then the averages, then the flag columns. For
            // samples A and B the start is Gene Symbol, A_FC, A_FC_Log2, B_FC, B_FC_Log2, A_PV,
            // B_PV.
            DataTable table = new DataTable();
            DataColumn column;
            DataRow row;

            List<string> avgSampleList = new List<string>();

            // Each sample contributes its control and external names. Distinct then keeps only the
            // first occurrence, so a control shared by several samples gets one average column.
            foreach (string sampleName in sampleList)
            {
                string controlName = GetControlName(sampleName);
                string externalName = GetExternalName(sampleName);
                avgSampleList.Add(controlName);
                avgSampleList.Add(externalName);
            }
            avgSampleList = avgSampleList.Distinct().ToList();

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Gene Symbol";
            table.Columns.Add(column);

            foreach (string sampleName in sampleList)
            {
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Decimal");
                column.ColumnName = sampleName + "_FC";
                table.Columns.Add(column);

                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Decimal");
                column.ColumnName = sampleName + "_FC_Log2";
                table.Columns.Add(column);
            }

            foreach (string sampleName in sampleList)
            {
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Decimal");
                column.ColumnName = sampleName + "_PV";
                table.Columns.Add(column);
            }

            foreach (string sampleName in avgSampleList)
            {
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.Decimal");
                column.ColumnName = sampleName + "_Avg_NRC_Log2";
                table.Columns.Add(column);
            }

            // A flag name that repeats any earlier column name makes Columns.Add throw
            // DuplicateNameException, so all column names must be unique.
            if (quickGo != null)
            {
                foreach (string qickGoName in quickGo.QuickGos)
                {
                    column = new DataColumn();
                    column.DataType = System.Type.GetType("System.String");
                    column.ColumnName = qickGoName;
                    table.Columns.Add(column);
                }
            }

            if (cellType != null)
            {
                foreach (string cellName in cellType.CellType)
                {
                    column = new DataColumn();
                    column.DataType = System.Type.GetType("System.String");
                    column.ColumnName = cellName;
                    table.Columns.Add(column);
                }
            }

            if (hvg != null)
            {
                foreach (string hvgName in hvg.HVG)
                {
                    column = new DataColumn();
                    column.DataType = System.Type.GetType("System.String");
                    column.ColumnName = hvgName;
                    table.Columns.Add(column);
                }
            }

            // The gene list sets the row count. Every value array below is indexed by the same row
            // position i, so each must be at least this long, or the loop throws
            // IndexOutOfRangeException.
            List<string> geneSymbols = GetKeyData(headers[0], false);

            // Values are keyed by the exact column name used in the table, so the row loop can
            // look up and assign with the same string.
            Dictionary<string, float[]> foldChangeSamples = new Dictionary<string, float[]>();
            Dictionary<string, float[]> pvSamples = new Dictionary<string, float[]>();

            Dictionary<string, float[]> averageSamples = new Dictionary<string, float[]>();

            Dictionary<string, string[]> isQuickGoGommas = new Dictionary<string, string[]>();
            Dictionary<string, string[]> isCellTypes = new Dictionary<string, string[]>();
            Dictionary<string, string[]> isHVGs = new Dictionary<string, string[]>();

            foreach (string sampleName in sampleList)
            {
                // Dictionary.Add throws on a repeated key, so a sample listed twice fails here if
                // it did not already fail when its column was added.
                foldChangeSamples.Add(sampleName + "_FC", GetKeyData<float>(headers[1], sampleName).ToArray());
                pvSamples.Add(sampleName + "_PV", GetKeyData<float>(headers[2], sampleName).ToArray());
            }

            foreach (string sampleName in avgSampleList)
            {
                averageSamples.Add(sampleName + "_Avg_NRC_Log2", GetKeyData<float>(headers[3], sampleName).ToArray());
            }

            if (quickGo != null)
            {
                foreach (string qickGoName in quickGo.QuickGos)
                {
                    // The same GetQuickGOFlags lookup fills the QuickGo, CellType and HVG flags;
                    // only the name passed in differs.
                    isQuickGoGommas.Add(qickGoName, GetQuickGOFlags(qickGoName).ToArray());
                }
            }

            if (cellType != null)
            {
                foreach (string cellName in cellType.CellType)
                {
                    isCellTypes.Add(cellName, GetQuickGOFlags(cellName).ToArray());
                }
            }

            if (hvg != null)
            {
                foreach (string hvgName in hvg.HVG)
                {
                    isHVGs.Add(hvgName, GetQuickGOFlags(hvgName).ToArray());
                }
            }

            // Any exception ends the loop; it is shown and passed on, so Make writes no property
            // and deletes no helper sheet from a partial table.
            try
            {
                // Each row is filled from the arrays at position i, so the table keeps the gene
                // order read from the sheet.
                for (int i = 0; i < geneSymbols.Count; i++)
                {
                    row = table.NewRow();

                    row["Gene Symbol"] = geneSymbols[i];
                    foreach (string sampleName in sampleList)
                    {
                        row[sampleName + "_FC"] = foldChangeSamples[sampleName + "_FC"][i];
                        // The log2 column is computed from the raw fold change: 4 gives 2 and 0.5
                        // gives -1. A fold change of 0 gives negative infinity and a negative one
                        // gives NaN, and either must then be stored in a Decimal column.
                        row[sampleName + "_FC_Log2"] = (float)Math.Log(foldChangeSamples[sampleName + "_FC"][i], 2);
                        row[sampleName + "_PV"] = pvSamples[sampleName + "_PV"][i];
                    }
                    foreach (string sampleName in avgSampleList)
                    {
                        // Average columns use the de-duplicated control and external names, not
                        // the sample names, so their count can differ from the sample count.
                        row[sampleName + "_Avg_NRC_Log2"] = averageSamples[sampleName + "_Avg_NRC_Log2"][i];
                    }

                    if (quickGo != null)
                    {
                        foreach (string qickGoName in quickGo.QuickGos)
                        {
                            row[qickGoName] = isQuickGoGommas[qickGoName][i];
                        }
                    }

                    if (cellType != null)
                    {
                        foreach (string cellName in cellType.CellType)
                        {
                            row[cellName] = isCellTypes[cellName][i];
                        }
                    }

                    if (hvg != null)
                    {
                        foreach (string hvgName in hvg.HVG)
                        {
                            row[hvgName] = isHVGs[hvgName][i];
                        }
                    }

                    table.Rows.Add(row);
                }
            }catch(Exception e)
            {
                // The error is shown to the user, then rethrown with its original stack trace so
                // the caller, Make, stops as well.
                System.Windows.Forms.MessageBox.Show(e.ToString());
                throw;
            }

            // The table is returned only when every gene row was added.
            return table;
        }

    }
}
